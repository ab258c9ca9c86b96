/*
 * Shows a yes/no confirmation popup. Yes raises PopupClose, then removes the page from the popup
 * stack, while No and the close handler only remove it. Removal is guarded by a stack membership
 * check. Disappearing resets IsPageOpen and clears Content.
 */
using OBDAVEL.UtilityClasses;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage
    {
        /// <summary>
        /// Raised only by the Yes button, before the page is removed, and only when a handler is
        /// attached.
        /// </summary>
        public event CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;

        public bool IsPageOpen = false;
        
        #region constructor
        public ConfirmationPage()
        {
            InitializeComponent();
        }
        #endregion 
        
        #region Touch control event
        /// <summary>
        /// If a PopupClose handler throws, the exception is logged and ClosePopup is skipped, so
        /// the page stays open.
        /// </summary>
        private void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (this.PopupClose != null)
                {
                    this.PopupClose();
                }

                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message.ToString());
            }
        }

        private void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            this.ClosePopup();
        }
        #endregion

        public void ClosePopup()
        {
            try
            {
                // With this check, later close calls (Yes, No or the close handler) do nothing
                // once the page is off the stack.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns false, so the back press is not marked as handled here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            IsPageOpen = false;

            Content = null;
        }
    }
}
