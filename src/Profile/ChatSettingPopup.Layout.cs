/*
 * Builds the chat settings popup in code, binding its color swatches and font-size label by
 * property name.
 */
using OBDAVEL.LanguageHelpers;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.ActionButton;
using OBDAVEL.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace OBDAVEL.Views.Profile {

    public partial class ChatSettingPopup : global::Rg.Plugins.Popup.Pages.PopupPage {

        private void InitializeComponent() {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = new Color(0.027450980618596077D, 0.031372550874948502D, 0.039215687662363052D, 0.60000002384185791D);

            var animation = new ScaleAnimation();
            animation.PositionIn = MoveAnimationOptions.Center;
            animation.PositionOut = MoveAnimationOptions.Center;
            animation.ScaleIn = 1D;
            animation.ScaleOut = 1D;
            animation.DurationIn = 200;
            animation.DurationOut = 200;
            animation.EasingIn = Easing.SinOut;
            animation.EasingOut = Easing.SinIn;
            animation.HasBackgroundAnimation = true;
            Animation = animation;

            var relativeLayout = new RelativeLayout();

            var grdContainerPopup = new Grid();
            grdContainerPopup.RowSpacing = 0D;
            grdContainerPopup.ColumnSpacing = 0D;
            RelativeLayout.SetHeightConstraint(grdContainerPopup, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(grdContainerPopup, Constraint.RelativeToParent(parent => parent.Width));
            grdContainerPopup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grdContainerPopup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            grdContainerPopup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grdContainerPopup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            grdContainerPopup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            grdContainerPopup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var mainGrid = new Grid();
            Grid.SetRow(mainGrid, 1);
            Grid.SetColumn(mainGrid, 1);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            var headerRow = new RowDefinition();
            headerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
            mainGrid.RowDefinitions.Add(headerRow);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            var footerRow = new RowDefinition();
            footerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
            mainGrid.RowDefinitions.Add(footerRow);

            var backgroundImage = new Image();
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 6);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            backgroundImage.Aspect = Aspect.Fill;
            mainGrid.Children.Add(backgroundImage);

            var headerImage = new Image();
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            headerImage.Aspect = Aspect.Fill;
            mainGrid.Children.Add(headerImage);

            lblchatheader = new Label();
            Grid.SetRow(lblchatheader, 0);
            Grid.SetColumn(lblchatheader, 0);
            Grid.SetColumnSpan(lblchatheader, 4);
            lblchatheader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblchatheader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblchatheader.VerticalOptions = LayoutOptions.Center;
            lblchatheader.Text = (string)new TranslateExtension { Text = "lblchatheader" }.ProvideValue(null);
            lblchatheader.FontSize = App.DefaultFontSize20;
            mainGrid.Children.Add(lblchatheader);

            ImgClosePopup = new Image();
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            ImgClosePopup.SetValue(BiDi.WidthProperty, 78D);
            ImgClosePopup.SetValue(BiDi.HeightProperty, 78D);
            ImgClosePopup.HorizontalOptions = LayoutOptions.End;
            ImgClosePopup.VerticalOptions = LayoutOptions.StartAndExpand;
            ImgClosePopup.Margin = new Thickness(5D, 5D, 5D, 9D);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(ImgClosePopup);

            var scrollSuggestions = new ScrollView();
            Grid.SetRow(scrollSuggestions, 1);
            Grid.SetRowSpan(scrollSuggestions, 4);
            Grid.SetColumn(scrollSuggestions, 0);
            Grid.SetColumnSpan(scrollSuggestions, 4);
            scrollSuggestions.BackgroundColor = Color.Transparent;
            scrollSuggestions.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollSuggestions.Margin = new Thickness(10D, 0D, 10D, 0D);

            var grdMenu = new Grid();
            grdMenu.RowSpacing = 0D;
            grdMenu.ColumnSpacing = 0D;
            var hideSlidesTap = new TapGestureRecognizer();
            hideSlidesTap.Tapped += HideAllSlides;
            grdMenu.GestureRecognizers.Add(hideSlidesTap);
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grdMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grdMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grdMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            grdMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            var resetImage = new Image();
            Grid.SetRow(resetImage, 0);
            Grid.SetColumn(resetImage, 1);
            Grid.SetColumnSpan(resetImage, 2);
            resetImage.Source = "IconReset";
            resetImage.WidthRequest = 30D;
            resetImage.HeightRequest = 30D;
            resetImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            resetImage.VerticalOptions = LayoutOptions.Center;
            var resetTap = new TapGestureRecognizer();
            resetTap.Tapped += ResetSetting;
            resetImage.GestureRecognizers.Add(resetTap);
            grdMenu.Children.Add(resetImage);

            lblDealerchat = new Label();
            Grid.SetRow(lblDealerchat, 1);
            Grid.SetColumn(lblDealerchat, 0);
            lblDealerchat.Text = (string)new TranslateExtension { Text = "lblDealerchat" }.ProvideValue(null);
            lblDealerchat.FontSize = 15D;
            lblDealerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDealerchat.HorizontalOptions = LayoutOptions.Start;
            lblDealerchat.VerticalOptions = LayoutOptions.Center;
            grdMenu.Children.Add(lblDealerchat);

            DealerChatPicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            Grid.SetRow(DealerChatPicker, 1);
            Grid.SetColumn(DealerChatPicker, 1);
            Grid.SetColumnSpan(DealerChatPicker, 2);
            DealerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedDealerColor"));
            DealerChatPicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1D);
            DealerChatPicker.Margin = new Thickness(0D, 10D, 0D, 10D);
            var dealerPickerTap = new TapGestureRecognizer();
            dealerPickerTap.Tapped += OnDealerChatPicker;
            DealerChatPicker.GestureRecognizers.Add(dealerPickerTap);
            grdMenu.Children.Add(DealerChatPicker);

            var dealerMoreImage = new Image();
            Grid.SetRow(dealerMoreImage, 1);
            Grid.SetColumn(dealerMoreImage, 2);
            dealerMoreImage.Source = "iconmore";
            dealerMoreImage.VerticalOptions = LayoutOptions.Center;
            dealerMoreImage.WidthRequest = 25D;
            dealerMoreImage.HeightRequest = 25D;
            dealerMoreImage.HorizontalOptions = LayoutOptions.End;
            var dealerMoreTap = new TapGestureRecognizer();
            dealerMoreTap.Tapped += OnDealerChatPicker;
            dealerMoreImage.GestureRecognizers.Add(dealerMoreTap);
            grdMenu.Children.Add(dealerMoreImage);

            lblPlayerchat = new Label();
            Grid.SetRow(lblPlayerchat, 2);
            Grid.SetColumn(lblPlayerchat, 0);
            lblPlayerchat.Text = (string)new TranslateExtension { Text = "lblPlayerchat" }.ProvideValue(null);
            lblPlayerchat.FontSize = 15D;
            lblPlayerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblPlayerchat.HorizontalOptions = LayoutOptions.Start;
            lblPlayerchat.VerticalOptions = LayoutOptions.Center;
            grdMenu.Children.Add(lblPlayerchat);

            PlayerChatPicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            PlayerChatPicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1D);
            Grid.SetRow(PlayerChatPicker, 2);
            Grid.SetColumn(PlayerChatPicker, 1);
            Grid.SetColumnSpan(PlayerChatPicker, 2);
            PlayerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedPlayerColor"));
            PlayerChatPicker.Margin = new Thickness(0D, 10D, 0D, 10D);
            var playerPickerTap = new TapGestureRecognizer();
            playerPickerTap.Tapped += OnPlayerChatPicker;
            PlayerChatPicker.GestureRecognizers.Add(playerPickerTap);
            grdMenu.Children.Add(PlayerChatPicker);

            var playerMoreImage = new Image();
            Grid.SetRow(playerMoreImage, 2);
            Grid.SetColumn(playerMoreImage, 2);
            playerMoreImage.Source = "iconmore";
            playerMoreImage.VerticalOptions = LayoutOptions.Center;
            playerMoreImage.WidthRequest = 25D;
            playerMoreImage.HeightRequest = 25D;
            playerMoreImage.HorizontalOptions = LayoutOptions.End;
            var playerMoreTap = new TapGestureRecognizer();
            playerMoreTap.Tapped += OnPlayerChatPicker;
            playerMoreImage.GestureRecognizers.Add(playerMoreTap);
            grdMenu.Children.Add(playerMoreImage);

            lblWinText = new Label();
            Grid.SetRow(lblWinText, 3);
            Grid.SetColumn(lblWinText, 0);
            lblWinText.Text = (string)new TranslateExtension { Text = "lblWinText" }.ProvideValue(null);
            lblWinText.FontSize = 15D;
            lblWinText.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblWinText.HorizontalOptions = LayoutOptions.Start;
            lblWinText.VerticalOptions = LayoutOptions.Center;
            grdMenu.Children.Add(lblWinText);

            WinningTextPicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            WinningTextPicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1D);
            Grid.SetRow(WinningTextPicker, 3);
            Grid.SetColumn(WinningTextPicker, 1);
            Grid.SetColumnSpan(WinningTextPicker, 2);
            WinningTextPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedWinningTextColor"));
            WinningTextPicker.Margin = new Thickness(0D, 10D, 0D, 10D);
            var winningPickerTap = new TapGestureRecognizer();
            winningPickerTap.Tapped += OnWinningTextPicker;
            WinningTextPicker.GestureRecognizers.Add(winningPickerTap);
            grdMenu.Children.Add(WinningTextPicker);

            var winningMoreImage = new Image();
            Grid.SetRow(winningMoreImage, 3);
            Grid.SetColumn(winningMoreImage, 2);
            winningMoreImage.Source = "iconmore";
            winningMoreImage.VerticalOptions = LayoutOptions.Center;
            winningMoreImage.WidthRequest = 25D;
            winningMoreImage.HeightRequest = 25D;
            winningMoreImage.HorizontalOptions = LayoutOptions.End;
            var winningMoreTap = new TapGestureRecognizer();
            winningMoreTap.Tapped += OnWinningTextPicker;
            winningMoreImage.GestureRecognizers.Add(winningMoreTap);
            grdMenu.Children.Add(winningMoreImage);

            lblfontsize = new Label();
            Grid.SetRow(lblfontsize, 4);
            Grid.SetColumn(lblfontsize, 0);
            lblfontsize.Text = (string)new TranslateExtension { Text = "lblfontsize" }.ProvideValue(null);
            lblfontsize.FontSize = 15D;
            lblfontsize.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblfontsize.HorizontalOptions = LayoutOptions.Start;
            lblfontsize.VerticalOptions = LayoutOptions.Center;
            grdMenu.Children.Add(lblfontsize);

            FontSizePicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            FontSizePicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1D);
            Grid.SetRow(FontSizePicker, 4);
            Grid.SetColumn(FontSizePicker, 1);
            Grid.SetColumnSpan(FontSizePicker, 2);
            FontSizePicker.BackgroundColor = Color.White;
            FontSizePicker.Margin = new Thickness(0D, 10D, 0D, 10D);
            var fontSizePickerTap = new TapGestureRecognizer();
            fontSizePickerTap.Tapped += OnFontSizePicker;
            FontSizePicker.GestureRecognizers.Add(fontSizePickerTap);
            grdMenu.Children.Add(FontSizePicker);

            var lblfontSizeValue = new Label();
            Grid.SetRow(lblfontSizeValue, 4);
            Grid.SetColumn(lblfontSizeValue, 1);
            lblfontSizeValue.SetBinding(Label.TextProperty, new Binding("ChatFontSizeText"));
            lblfontSizeValue.FontSize = 15D;
            lblfontSizeValue.TextColor = Color.Black;
            lblfontSizeValue.HorizontalOptions = LayoutOptions.Center;
            lblfontSizeValue.VerticalOptions = LayoutOptions.Center;
            lblfontSizeValue.Margin = new Thickness(0D, 0D, 15D, 0D);
            var fontSizeValueTap = new TapGestureRecognizer();
            fontSizeValueTap.Tapped += OnFontSizePicker;
            lblfontSizeValue.GestureRecognizers.Add(fontSizeValueTap);
            grdMenu.Children.Add(lblfontSizeValue);

            var fontSizeMoreImage = new Image();
            Grid.SetRow(fontSizeMoreImage, 4);
            Grid.SetColumn(fontSizeMoreImage, 2);
            fontSizeMoreImage.Source = "iconmore";
            fontSizeMoreImage.VerticalOptions = LayoutOptions.Center;
            fontSizeMoreImage.WidthRequest = 25D;
            fontSizeMoreImage.HeightRequest = 25D;
            fontSizeMoreImage.HorizontalOptions = LayoutOptions.End;
            var fontSizeMoreTap = new TapGestureRecognizer();
            fontSizeMoreTap.Tapped += OnFontSizePicker;
            fontSizeMoreImage.GestureRecognizers.Add(fontSizeMoreTap);
            grdMenu.Children.Add(fontSizeMoreImage);

            Uncheck = new Image();
            Grid.SetRow(Uncheck, 5);
            Grid.SetColumn(Uncheck, 0);
            Uncheck.Margin = new Thickness(2D);
            Uncheck.HorizontalOptions = LayoutOptions.Start;
            Uncheck.VerticalOptions = LayoutOptions.Center;
            Uncheck.Source = "CheckBox1";
            Uncheck.Opacity = 1D;
            Uncheck.WidthRequest = 35D;
            Uncheck.HeightRequest = 35D;
            var uncheckTap = new TapGestureRecognizer();
            uncheckTap.Tapped += OnDisableEmo;
            Uncheck.GestureRecognizers.Add(uncheckTap);
            grdMenu.Children.Add(Uncheck);

            Check = new Image();
            Grid.SetRow(Check, 5);
            Grid.SetColumn(Check, 0);
            Check.Margin = new Thickness(2D);
            Check.HorizontalOptions = LayoutOptions.Start;
            Check.VerticalOptions = LayoutOptions.Center;
            Check.Source = "CheckBox2";
            Check.Opacity = 1D;
            Check.WidthRequest = 35D;
            Check.HeightRequest = 35D;
            var checkTap = new TapGestureRecognizer();
            checkTap.Tapped += OnDisableEmo;
            Check.GestureRecognizers.Add(checkTap);
            grdMenu.Children.Add(Check);

            lblDisableEmo = new Label();
            Grid.SetRow(lblDisableEmo, 5);
            Grid.SetColumn(lblDisableEmo, 0);
            Grid.SetColumnSpan(lblDisableEmo, 2);
            lblDisableEmo.Text = (string)new TranslateExtension { Text = "lblDisableEmo" }.ProvideValue(null);
            lblDisableEmo.FontSize = 13D;
            lblDisableEmo.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDisableEmo.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblDisableEmo.VerticalOptions = LayoutOptions.Center;
            lblDisableEmo.Margin = new Thickness(40D, 0D, 0D, 0D);
            var disableEmoTap = new TapGestureRecognizer();
            disableEmoTap.Tapped += OnDisableEmo;
            lblDisableEmo.GestureRecognizers.Add(disableEmoTap);
            grdMenu.Children.Add(lblDisableEmo);

            ColorPickerSlide1 = new DealerColorPicker();
            Grid.SetRow(ColorPickerSlide1, 2);
            Grid.SetRowSpan(ColorPickerSlide1, 4);
            Grid.SetColumn(ColorPickerSlide1, 1);
            Grid.SetColumnSpan(ColorPickerSlide1, 2);
            ColorPickerSlide1.WidthRequest = 150D;
            ColorPickerSlide1.HeightRequest = 170D;
            ColorPickerSlide1.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide1.VerticalOptions = LayoutOptions.Start;
            grdMenu.Children.Add(ColorPickerSlide1);

            ColorPickerSlide2 = new PlayerColorPicker();
            Grid.SetRow(ColorPickerSlide2, 3);
            Grid.SetRowSpan(ColorPickerSlide2, 5);
            Grid.SetColumn(ColorPickerSlide2, 1);
            Grid.SetColumnSpan(ColorPickerSlide2, 2);
            ColorPickerSlide2.WidthRequest = 150D;
            ColorPickerSlide2.HeightRequest = 170D;
            ColorPickerSlide2.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide2.VerticalOptions = LayoutOptions.Start;
            grdMenu.Children.Add(ColorPickerSlide2);

            ColorPickerSlide3 = new WinningTextColorPicker();
            Grid.SetRow(ColorPickerSlide3, 4);
            Grid.SetRowSpan(ColorPickerSlide3, 5);
            Grid.SetColumn(ColorPickerSlide3, 1);
            Grid.SetColumnSpan(ColorPickerSlide3, 2);
            ColorPickerSlide3.WidthRequest = 150D;
            ColorPickerSlide3.HeightRequest = 170D;
            ColorPickerSlide3.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide3.VerticalOptions = LayoutOptions.Start;
            grdMenu.Children.Add(ColorPickerSlide3);

            FontSizeSLide = new FontSizeSlide();
            Grid.SetRow(FontSizeSLide, 5);
            Grid.SetRowSpan(FontSizeSLide, 4);
            Grid.SetColumn(FontSizeSLide, 1);
            Grid.SetColumnSpan(FontSizeSLide, 2);
            FontSizeSLide.WidthRequest = 150D;
            FontSizeSLide.HeightRequest = 90D;
            FontSizeSLide.HorizontalOptions = LayoutOptions.Start;
            FontSizeSLide.VerticalOptions = LayoutOptions.Start;
            FontSizeSLide.FontSizeCommand += new FontSizeCommandDelegate(FontSizeCommand);
            grdMenu.Children.Add(FontSizeSLide);

            scrollSuggestions.Content = grdMenu;
            mainGrid.Children.Add(scrollSuggestions);

            ImgFooterBG = new Image();
            Grid.SetRow(ImgFooterBG, 5);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            ImgFooterBG.Aspect = Aspect.Fill;
            ImgFooterBG.Margin = new Thickness(1D);
            mainGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage();
            Grid.SetRow(LblBack, 5);
            Grid.SetColumn(LblBack, 1);
            LblBack.VerticalOptions = LayoutOptions.Center;
            LblBack.HorizontalOptions = LayoutOptions.Center;
            LblBack.SetValue(SubmitImage.RegularSourceProperty, (ImageSource)"BtnBlank");
            LblBack.SetValue(BiDi.WidthProperty, 390D);
            LblBack.SetValue(BiDi.HeightProperty, 90D);
            LblBack.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            LblBack.LabelText = (string)new TranslateExtension { Text = "LblBack" }.ProvideValue(null);
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1D);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9D);
            LblBack.Completed += CancelHandle_TouchCompleted;
            mainGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage();
            Grid.SetRow(lblSaveButton, 5);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.VerticalOptions = LayoutOptions.Center;
            lblSaveButton.HorizontalOptions = LayoutOptions.Center;
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, (ImageSource)"BtnBlank");
            lblSaveButton.SetValue(BiDi.WidthProperty, 390D);
            lblSaveButton.SetValue(BiDi.HeightProperty, 90D);
            lblSaveButton.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            lblSaveButton.LabelText = (string)new TranslateExtension { Text = "lblSaveButton" }.ProvideValue(null);
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1D);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9D);
            lblSaveButton.Completed += Handle_TouchCompleted;
            mainGrid.Children.Add(lblSaveButton);

            grdContainerPopup.Children.Add(mainGrid);
            ((Layout<View>)relativeLayout).Children.Add(grdContainerPopup);
            Content = relativeLayout;
        }
    }
}
