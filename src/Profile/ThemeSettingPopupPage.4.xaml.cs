using OBDAVEL.Controls;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using OBDAVEL.Views.Sound;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Profile
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        protected override void OnAppearing()
        {
            // When the event display flag is set, the side menu is opened as this popup appears.
            if (App.IsEventUpdateDisplay == true)
            {
                ((MainPage)Application.Current.MainPage).MenuPage.IsPresented = true;
            }
            base.OnAppearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // System padding keeps the popup clear of the status and navigation bars at every size
            // change.
            this.HasSystemPadding = true;
        }

        #region Backcard Item Template

        private DataTemplate CreateBackcardItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();

                // Fixed row heights total 4 + 40 + 145 + 65 + 4 = 258. Row 2 matches the 145
                // height of the highlight, and row 3 matches the 65 of the name area.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(145) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(65) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });

                // Star widths are 2.5 : 50 : 20 : 2.5, out of 75 in total. Content spans columns 1
                // and 2, which is 70/75 of the width, with thin equal gutters.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

                Image backcardImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 65
                };
                backcardImage.SetBinding(Image.SourceProperty, "BackCardImage");
                Grid.SetRow(backcardImage, 2);
                Grid.SetColumn(backcardImage, 1);
                Grid.SetColumnSpan(backcardImage, 2);
                grid.Children.Add(backcardImage);

                // The highlight sits in the same cell as the design image and is added after it,
                // so it draws on top.
                Image selectedBackcardImage = new Image
                {
                    Source = "SelectedBackcard",
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 145,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The highlight's visibility is bound to ImageOpacity2, so only the item flagged
                // this way shows it.
                selectedBackcardImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
                Grid.SetRow(selectedBackcardImage, 2);
                Grid.SetColumn(selectedBackcardImage, 1);
                Grid.SetColumnSpan(selectedBackcardImage, 2);
                grid.Children.Add(selectedBackcardImage);

                Label backcardNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.FromRgb(247, 198, 57),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = App.DefaultFontSize13
                };
                backcardNameLabel.SetBinding(Label.TextProperty, "BackCardDisplayName");
                Grid.SetRow(backcardNameLabel, 3);
                Grid.SetColumn(backcardNameLabel, 1);
                Grid.SetColumnSpan(backcardNameLabel, 2);
                grid.Children.Add(backcardNameLabel);

                return grid;
            });
        }

        #endregion

        #region Events
        #region Arrow Events        

        private void ArrowLeftBackcardGestures_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.ArrowLeftBackcard.Source = "ArrowLeftYellowCircleSelected";
                this.ArrowRightBackcard.Source = "ArrowRightYellow";

                int CurrentImageIndex = this.ImageCarouselViewBackcard.CurrentItemPosition;
                int SetImageIndex;

                if (CurrentImageIndex != 0)
                {
                    SetImageIndex = CurrentImageIndex - 1;
                }
                else
                {
                    // From the first design the left arrow wraps to the last one, so browsing
                    // never stops at an end; the right arrow gets the black circle to mark the
                    // wrap.
                    SetImageIndex = BackcardDetailsList.Count - 1;

                    this.ArrowLeftBackcard.Source = "ArrowLeftYellowCircleSelected";
                    this.ArrowRightBackcard.Source = "ArrowRightBlackCircleSelected";
                }

                this.ImageCarouselViewBackcard.SetCurrentItem(SetImageIndex);

                // The counter is 1-based, so index 0 of 12 designs shows "1/12" and index 11 shows
                // "12/12".
                this.LabelTotalBackcards.Text = (SetImageIndex + 1) + "/" + BackcardDetailsList.Count;

                #region Set Backcard
                SetBackcard();
                #endregion
            }
            catch
            {

            }
        }
        private void ArrowRightBackcardGestures_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.ArrowLeftBackcard.Source = "ArrowLeftYellow";
                this.ArrowRightBackcard.Source = "ArrowRightYellowCircleSelected";

                int CurrentImageIndex = this.ImageCarouselViewBackcard.CurrentItemPosition;
                int SetImageIndex;

                if (CurrentImageIndex != BackcardDetailsList.Count - 1)
                {
                    SetImageIndex = CurrentImageIndex + 1;
                }
                else
                {
                    // From the last design the right arrow wraps back to the first, and the left
                    // arrow gets the black circle to mark the wrap.
                    SetImageIndex = 0;

                    this.ArrowLeftBackcard.Source = "ArrowLeftBlackCircleSelected";
                    this.ArrowRightBackcard.Source = "ArrowRightYellowCircleSelected";
                }

                this.ImageCarouselViewBackcard.SetCurrentItem(SetImageIndex);

                this.LabelTotalBackcards.Text = (SetImageIndex + 1) + "/" + BackcardDetailsList.Count;

                #region Set Backcard
                SetBackcard();
                #endregion
            }
            catch
            {

            }
        }
        #endregion

        #region Others
        private void SelectThemeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var IsReset = false;
                // A missing or false "IsLaunched" both count as a first run. The key is written as
                // false either way and the run is flagged for reset.
                if (!Preferences.ContainsKey("IsLaunched"))
                {
                    Preferences.Set("IsLaunched", false);
                    IsReset = true;
                }
                else
                {
                    if (Preferences.Get("IsLaunched", false) == false)
                    {
                        Preferences.Set("IsLaunched", false);
                        IsReset = true;
                    }
                }

                // "IsResetted" is only seeded when the key is absent and no reset was flagged
                // above. An existing value is never overwritten here.
                if (!Preferences.ContainsKey("IsResetted"))
                {
                    if (IsReset == false)
                    {
                        Preferences.Set("IsResetted", false);
                    }
                }

                // The mount flags get defaults only when absent, so values the player already has
                // survive a theme change.
                if (!Preferences.ContainsKey("IsMonitorMount"))
                {
                    Preferences.Set("IsMonitorMount", false);
                }

                if (!Preferences.ContainsKey("IsTrainingMount"))
                {
                    Preferences.Set("IsTrainingMount", true);
                }

                // The menu is reloaded only when it exists; otherwise the code goes straight to
                // saving and restarting.
                if (((MainPage)Application.Current.MainPage).MenuPage != null)
                {
                    #region Block UI and Show Loader
                    ((MainPage)Application.Current.MainPage).MenuPage.BatchBegin();

                    ((MainPage)Application.Current.MainPage)._loadingPopup = new Views.Loader.LoadingPopupView();
                    ((MainPage)Application.Current.MainPage)._loadingPopup.HasSystemPadding = true;

                    // The loading overlay is pushed before the UI is blocked and the menu reloads,
                    // so the player sees progress while input is ignored. BatchBegin and
                    // BatchCommit wrap the whole reload so layout updates once.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(((MainPage)Application.Current.MainPage)._loadingPopup);
                    ((MainPage)Application.Current.MainPage).BlockUI();
                    #endregion

                    #region LoadPage
                    ((MainPage)Application.Current.MainPage).MenuPage.IsReadyForData = false;

                    // Android reloads the menu with true; every other platform passes false.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        ((MainPage)Application.Current.MainPage).MenuPage.LoadPage(true);
                    }
                    else
                    {
                        ((MainPage)Application.Current.MainPage).MenuPage.LoadPage(false);
                    }
                    #endregion

                    ((MainPage)Application.Current.MainPage).MenuPage.BatchCommit();
                }

                #region Set Preference and App Restart
                try
                {
                    // The chosen design is stored before this popup closes and the main page is
                    // rebuilt.
                    Preferences.Set("CurrentBackcardKey", this.CurrentBackcard);

                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                    Application.Current.MainPage = new MainPage();
                }
                catch
                {
                    // If saving or restarting throws, the popup is still closed so the player is
                    // not left on it.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
                #endregion
            }
            catch
            {
                // Any earlier failure also just closes the popup, with no message shown.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        #endregion
        #endregion
    }
}
