/*
 * A popup page that collects user feedback, classed as a bug or a suggestion, and hands it to a
 * shared ProfilePageViewModel that is also its binding context. Appearing resets the choice to
 * bug, and two checkboxes act as a radio pair by keeping the view model's FeedbackType code in
 * step with the visible check. Saving goes through the view model, which can raise ClosePopup to
 * have the page remove itself from the popup stack. Other handlers cancel, cap feedback text at
 * 100 characters, or open the list of earlier feedback records.
 */
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedback : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// One view model per page instance, serving as both binding source and save target.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();

        /// <summary>
        /// Set while the records popup is being pushed, so repeated taps during the await do not
        /// open it more than once.
        /// </summary>
        private bool IsClicked;
        public SendFeedback()
        {
            BindingContext = vm;
            InitializeComponent();
            // Lets the view model close this page, for example after a save, without holding a
            // reference to it.
            vm.ClosePopup += () =>
            {

                OnClosePopup();
            };

        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Each appearance restarts with bug selected, so FeedbackType and the checkboxes
                // agree before any tap.
                chkBug.IsChecked = true;
                vm.FeedbackType = "B";
            }
            catch (Exception)
            {
            }
        }
        private void OnClosePopup()
        {
            // Popping is only attempted when some popup is open.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }


        /// <summary>
        /// CheckID picks the option; the other box is unchecked so exactly one stays set, and any
        /// other ID changes nothing.
        /// </summary>
        private void CSTRadioButton_OnCheckedChanged(string CheckID, bool IsChecked)
        {
            try
            {
                switch (CheckID)
                {
                    case "Bug":
                        vm.FeedbackType = "B";
                        this.chkBug.IsChecked = true;
                        this.chkSuggestionLbl.IsChecked = false;
                        break;

                    case "Suggestion":
                        vm.FeedbackType = "S";
                        this.chkSuggestionLbl.IsChecked = true;
                        this.chkBug.IsChecked = false;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }


        private void PlayerFeedback_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null)
                {
                    // Remove(100) keeps the first 100 characters, so 130 typed characters become
                    // 100.
                    if (e.NewTextValue.Length > 100)
                    {
                        this.lblFeedBackText.Text = this.lblFeedBackText.Text.Remove(100);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error EditClub-ClubNotice_TextChanged " + ex.Message);
            }
        }

        public async void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Validation, sending and closing are left to the view model.
                await vm.SaveFeedBack();
            }
            catch (Exception)
            {
            }
        }

        public async void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try

            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }

        private async void OnFeedbackTap(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsClicked)
                {
                    this.IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new FeedbackRecordList(), true);
                    this.IsClicked = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Feedback-OnBtnClosePopup " + e.Message);
            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled here, so the default back behaviour
        /// runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //  default - always return false
            return false;
        }
    }
}
