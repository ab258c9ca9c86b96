using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OBDAVEL.Models;
using OBDAVEL.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.Forms;
using Device = Xamarin.Forms.Device;
using OBDAVEL.Droid.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using OBDAVEL.Views.CocossharpGameTable.TABLEUTILS;
using Plugin.SimpleAudioPlayer;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public PlayerHandHistory()
        {
            InitializeComponent();
            InitUI();
        }

        private void InitUI()
        {
            // The call is not awaited, so the UI setup is queued onto the main thread and the
            // constructor returns before it runs.
            Device.InvokeOnMainThreadAsync(() => InitUI_Service());
        }

        private void InitUI_Service()
        {
            try
            {
                return;
            }
            catch (Exception exp)
            {
                Logger.AddError(exp, "OBDAVEL.Views.PlayerHandHistory.InitUI_Service");
            }
        }

        /// <summary>
        /// Opens the history at the given entry. If anything throws, the error is logged and the
        /// page is still created.
        /// </summary>
        public PlayerHandHistory(int selectedIndex)
        {
            try
            {
                InitializeComponent();
                InitUI();

                // This is set after InitializeComponent, so it is skipped if loading the XAML
                // fails.
                SelectedIndex = selectedIndex;
            }
            catch (Exception exp)
            {
                Logger.AddError(exp, "OBDAVEL.Views.PlayerHandHistory.Constructor");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                TopBox.CallClosePopup();
            }
            catch (Exception exp)
            {
                Logger.AddError(exp, "OBDAVEL.Views.PlayerHandHistory.OnBackButtonPressed");
            }
            // True marks the back press as handled while the layout is enabled, so closing is left
            // to TopBox.
            return popupLayout.IsEnabled;
        }

        protected override bool OnBackgroundClicked()
        {
            try
            {
                TopBox.CallClosePopup();
            }
            catch (Exception exp)
            {
                Logger.AddError(exp, "OBDAVEL.Views.PlayerHandHistory.OnBackgroundClicked");
            }
            // False keeps the popup plugin from closing the page itself, leaving that to TopBox.
            return false;
        }
   }
}
