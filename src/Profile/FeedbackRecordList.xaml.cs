/*
 * Lists the player's earlier feedback. On each appearing it awaits the view model's fetch, binds
 * the resulting list to the list view and shows the no-record label only when the list is empty.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// The player's past feedback, from the server.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackRecordList : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// No binding context is set; the list view is filled by hand in OnAppearing.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public FeedbackRecordList()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The fetch runs on every appearing; a failure is only logged, leaving the list
                // and label as they were.
                await vm.GetFeedbackList();
                FeedbackListView.ItemsSource = vm.FeedbackList;
                lblNoRecord.IsVisible = vm.FeedbackList.Count == 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FeedbackRecordList-OnAppearing " + ex.Message.ToString());
            }
        }

        #region Close Popup
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion
    }
}
