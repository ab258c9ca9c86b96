/*
 * Shows a popup listing the entries of a running tournament, using a view model that is also its
 * binding context. Callers set TourID before the page appears. OnAppearing copies it into the view
 * model and loads the list, and the view model's UpdateEntryList event reloads it later. Closing
 * pops the top popup, and OnDisappearing clears the list and raises PopupClose so subscribers
 * learn the page is gone.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Tournament;
using OBDAVEL.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunningTourneyInfo : PopupPage, IDisposable
    {
        private TournamentViewModel tvm;
        public bool IsPageOpen;

        public int TourID;
        private TourneyPlayersData playerDatas;
        private bool disposed;
        /// <summary>
        /// Wraps a zero pointer without owning it, so disposing it releases nothing.
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public RunningTourneyInfo()
        {
            // Built with 0; the tournament id is assigned to it in OnAppearing.
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
            tvm.UpdateEntryList += () =>
            {
                BindEntryData();
            };
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Must come before the load so the fetch uses this page's id; a TourID never set
                // stays 0.
                tvm.TourID = TourID;
                BindEntryData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo OnAppearing " + ex.Message + ex.StackTrace);
            }
        }

        public async void BindEntryData()
        {
            try
            {
                // IsBusy is cleared on both success and failure, so a failed fetch never leaves
                // the busy state on.
                tvm.IsBusy = true;
                playerDatas = await tvm.BindEntryData();
                
                EntryListView.ItemsSource = playerDatas;
                tvm.IsBusy = false;
            }
            catch (Exception exp)
            {
                tvm.IsBusy = false;
                ModCommon.TraceLog("Error Tournament-RunningTourneyInfo-LoadData " + exp.Message);
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // PopupClose is raised by OnDisappearing once the popup is gone.
                // Popping only when the stack is not empty avoids popping with nothing open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  RunningTourneyInfo OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Dropping the source releases the loaded list; the next OnAppearing loads it
                // again.
                EntryListView.ItemsSource = null;
                IsPageOpen = false;
                // The null check skips raising the event when nothing has subscribed.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  RunningTourneyInfo OnDisappearing " + ex.Message + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        ~RunningTourneyInfo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the handle is disposed at most once.
            if (disposed)
                return;
            // On the finalizer path, disposing is false and the handle is left alone.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }

      public event PopupCloseDelegate PopupClose;
      public event PopupCommandDelegate PopupCommand;
    }
}
