/*
 * Shows a popup that asks the player to confirm a fold. Confirming raises PopupCommand with the
 * single command "FOLD" and then closes the popup, while cancelling or closing only closes it.
 * Every handler and lifecycle override catches its own exceptions and writes them to
 * ModCommon.TraceLog instead of letting them reach the caller.
 */
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoldCheckPopup : PopupPage
    {
        public object ObjFormdata;
        private bool disposed = false;
        /// <summary>
        /// Subscribers receive a string array of commands; this page only ever sends { "FOLD" },
        /// and only from the confirm handler.
        /// </summary>
        public event OBDAVEL.Views.CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        #region Constructors
        public FoldCheckPopup()
        {
            try
            {
                // If InitializeComponent throws, the error is logged and the page is still
                // constructed, possibly without its XAML content.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup InitializeComponent" + ex.Message);
            }
        }
        #endregion

        #region Overrides
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnAppearing" + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnDisappearing " + ex.Message);
            }
        }
        #endregion

        #region EventHandlers

        void OnBtnConfirmPopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The command is raised before the popup is popped, so subscribers act while it is
                // still on the stack; with no subscribers the null-conditional call is skipped and
                // the popup simply closes.
                PopupCommand?.Invoke(new string[] { "FOLD" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnBtnFoldPopup" + ex.Message);
            }
        }

        void OnBtnCancelPopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnBtnCheckPopup" + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup-OnBtnClosePopup " + ex.Message);
            }
        }

        private void ClosePopup()
        {
            // The count check avoids calling PopAsync on an empty stack; PopAsync removes
            // whichever popup is on top.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // The returned task is not awaited, so the handler returns before the closing
                // animation finishes.
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion
        #region GC
        ~FoldCheckPopup()
        {
            // The finalizer passes false so the handle field is left alone during finalization.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns every call after the first into a no-op.
            if (disposed) return;
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
