using System;
using System.Linq;
using OBDAVEL.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    /// <summary>
    /// The player's profile: name, avatar and balances from the main user view model, and the
    /// way to the settings and to feedback. Opened as a modal page, or shown as a tab.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        bool IsClicked = false;

        public ProfilePage()
        {
            BindingContext = App.objMainUserViewModel;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                btnBack.IsVisible = Navigation.ModalStack.Contains(this);
                // The balances on show are refreshed from the server.
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnAppearing " + ex.Message.ToString());
            }
        }

        private async void OnSettingsClick(object sender, EventArgs e)
        {
            await OpenPopup(() => new SettingPopup());
        }

        private async void OnFeedbackClick(object sender, EventArgs e)
        {
            await OpenPopup(() => new SendFeedback());
        }

        private async void OnCareerClick(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new OBDAVEL.Views.Career.Career());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnCareerClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each opening builds the popup anew; a second tap while it is pushed is ignored.
        /// </summary>
        private async System.Threading.Tasks.Task OpenPopup(Func<Rg.Plugins.Popup.Pages.PopupPage> CreatePopup)
        {
            try
            {
                if (IsClicked)
                    return;
                IsClicked = true;
                await PopupNavigation.Instance.PushAsync(CreatePopup(), true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OpenPopup " + ex.Message.ToString());
            }
            finally
            {
                IsClicked = false;
            }
        }

        private async void OnBackClick(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = false;
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnBackClick " + ex.Message.ToString());
            }
        }
    }
}
