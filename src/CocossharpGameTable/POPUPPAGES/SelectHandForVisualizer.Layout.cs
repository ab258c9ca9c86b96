/*
 * Builds the hand replayer popup in code. A left panel takes 80 of the width: date range fields, a
 * game type selector, won, lost and all filter images, a search button, a header strip and a hand
 * list. A transparent right column closes the popup when tapped. Every filter control binds its
 * enabled state to EnableVisualizerFilters, and the spinner follows IsShowLoader. The calendar and
 * game type list start hidden and cover the list area when shown.
 */
using OBDAVEL.LanguageHelpers;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Views.ActionButton;
using OBDAVEL.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using XamForms.Controls;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        /// <summary>
        /// A single calendar serves both date fields: the start and end tap areas open it through
        /// different handlers, but its one DateClicked handler is StartDate_DateClicked.
        /// </summary>
        private Calendar CalendarCtrl;
        private Label lblFromDate, lblToDate, lblGameType;
        /// <summary>
        /// Searching is triggered by the button's Completed event, not by a tap recognizer.
        /// </summary>
        private SubmitImage btnSearch;
        private ListView HandDetailList;
        private GameTypeList ObjGameTypeList;
        private ActivityIndicator ActPageLoder;

        /// <summary>
        /// Resolves a localized string by running the XAML translate markup extension in code; a
        /// null service provider is passed because no XAML context exists here.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Each read builds the colour fresh from a fixed hex string; PanelColor fills the
        /// calendar's background, border, dates and weekdays so they blend into the panel.
        /// </summary>
        private static Color PanelColor
        {
            get { return Color.FromHex("#212029"); }
        }

        private static Color AccentBlue
        {
            get { return Color.FromHex("#10528F"); }
        }

        private static Color DisabledGray
        {
            get { return Color.FromHex("#636563"); }
        }

        /// <summary>
        /// No text alignment is set here, so each caller sets its own alignment and margin after
        /// creation.
        /// </summary>
        private static Label CreateHeaderLabel(string key, int column)
        {
            var label = new Label
            {
                TextColor = Color.White,
                Text = Translate(key),
                FontSize = App.DefaultFontSize13,
                LineBreakMode = LineBreakMode.NoWrap
            };
            // Header labels all sit in row 4 of the content grid, over the black header strip that
            // spans columns 1 to 4.
            Grid.SetRow(label, 4);
            // Callers pass columns 1 to 4 (hand, winners, pot, cards), which keeps each label
            // inside the header strip.
            Grid.SetColumn(label, column);
            return label;
        }

        private static Image CreateHandFilterImage(string sourcePath, int column, EventHandler onTap)
        {
            var image = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(image, 0);
            // Callers place the won, lost and all images in columns 0, 1 and 2 of the three-column
            // filter grid.
            Grid.SetColumn(image, column);
            // The image source is bound to the view model so tapping a filter can swap its
            // selected artwork.
            image.SetBinding(Image.SourceProperty, new Binding(sourcePath, BindingMode.TwoWay));
            // Filter images follow the same enable flag as the date, game type and search
            // controls.
            image.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTap;
            image.GestureRecognizers.Add(tap);
            return image;
        }

        /// <summary>
        /// Builds the whole popup in code, adding children back to front so later overlays like the
        /// calendar and loader draw on top.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "HHFaceCards", new HandVisualizerWinCards() },
                { "HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() }
            };

            HasKeyboardOffset = false;
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            BackgroundColor = Color.Black;

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            outerGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#1D1D1D"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            outerGrid.Children.Add(panelBackground);

            var panelGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(panelGrid, 0);
            Grid.SetColumn(panelGrid, 0);
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var titleBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#111111"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(titleBackground, 0);
            Grid.SetColumn(titleBackground, 0);
            panelGrid.Children.Add(titleBackground);

            var titleLabel = new Label
            {
                Text = "HAND REPLAYER",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            panelGrid.Children.Add(titleLabel);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(69, GridUnitType.Star) });

            var fromDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(3, 0, -3, 0)
            };
            Grid.SetRow(fromDateBackground, 0);
            Grid.SetColumn(fromDateBackground, 1);
            Grid.SetColumnSpan(fromDateBackground, 2);
            contentGrid.Children.Add(fromDateBackground);

            lblFromDate = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(13, 0, 0, 0)
            };
            Grid.SetRow(lblFromDate, 0);
            Grid.SetColumn(lblFromDate, 1);
            Grid.SetColumnSpan(lblFromDate, 2);
            lblFromDate.SetBinding(Label.TextProperty, "V_StartDate");
            contentGrid.Children.Add(lblFromDate);

            var dateToLabel = new Label
            {
                Text = Translate("lblVisDateTo"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(dateToLabel, 0);
            Grid.SetColumn(dateToLabel, 0);
            Grid.SetColumnSpan(dateToLabel, 6);
            contentGrid.Children.Add(dateToLabel);

            var toDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            Grid.SetRow(toDateBackground, 0);
            Grid.SetColumn(toDateBackground, 3);
            Grid.SetColumnSpan(toDateBackground, 2);
            contentGrid.Children.Add(toDateBackground);

            lblToDate = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 40, 0)
            };
            Grid.SetRow(lblToDate, 0);
            Grid.SetColumn(lblToDate, 3);
            Grid.SetColumnSpan(lblToDate, 2);
            lblToDate.SetBinding(Label.TextProperty, "V_EndDate");
            contentGrid.Children.Add(lblToDate);

            var fromDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(fromDateTapArea, 0);
            Grid.SetColumn(fromDateTapArea, 0);
            Grid.SetColumnSpan(fromDateTapArea, 3);
            fromDateTapArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var fromDateTap = new TapGestureRecognizer();
            fromDateTap.Tapped += OnShowCalendar;
            fromDateTapArea.GestureRecognizers.Add(fromDateTap);
            contentGrid.Children.Add(fromDateTapArea);

            var toDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(toDateTapArea, 0);
            Grid.SetColumn(toDateTapArea, 3);
            Grid.SetColumnSpan(toDateTapArea, 3);
            toDateTapArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var toDateTap = new TapGestureRecognizer();
            toDateTap.Tapped += OnShowCalendarForEndDate;
            toDateTapArea.GestureRecognizers.Add(toDateTap);
            contentGrid.Children.Add(toDateTapArea);

            var gameTypeBackground = new Image
            {
                Source = "VisualizerCmbBg.png",
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(gameTypeBackground, 1);
            Grid.SetColumn(gameTypeBackground, 1);
            Grid.SetColumnSpan(gameTypeBackground, 4);
            gameTypeBackground.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var gameTypeBackgroundTap = new TapGestureRecognizer();
            gameTypeBackgroundTap.Tapped += OnShowGameTypeList;
            gameTypeBackground.GestureRecognizers.Add(gameTypeBackgroundTap);
            contentGrid.Children.Add(gameTypeBackground);

            lblGameType = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblGameType, 1);
            Grid.SetColumn(lblGameType, 1);
            Grid.SetColumnSpan(lblGameType, 4);
            lblGameType.SetBinding(Label.TextProperty, "SelectedGameName");
            lblGameType.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var gameTypeLabelTap = new TapGestureRecognizer();
            gameTypeLabelTap.Tapped += OnShowGameTypeList;
            lblGameType.GestureRecognizers.Add(gameTypeLabelTap);
            contentGrid.Children.Add(lblGameType);

            var handFilterGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                WidthRequest = 420,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, -2)
            };
            Grid.SetRow(handFilterGrid, 2);
            Grid.SetColumn(handFilterGrid, 1);
            Grid.SetColumnSpan(handFilterGrid, 4);
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            handFilterGrid.Children.Add(CreateHandFilterImage("MyWonHandImageSource", 0, OnWonHandsTap));
            handFilterGrid.Children.Add(CreateHandFilterImage("MyLostHandImageSource", 1, OnLostHandsTap));
            handFilterGrid.Children.Add(CreateHandFilterImage("AllHandsImageSource", 2, OnAllHandsTap));
            contentGrid.Children.Add(handFilterGrid);

            btnSearch = new SubmitImage
            {
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(btnSearch, 3);
            Grid.SetColumn(btnSearch, 1);
            Grid.SetColumnSpan(btnSearch, 4);
            btnSearch.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("VisualizerBtnSearch.png"));
            btnSearch.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnSearch.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            btnSearch.Completed += OnSearch_TouchCompleted;
            btnSearch.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            contentGrid.Children.Add(btnSearch);

            var headerBackground = new BoxView
            {
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerBackground, 4);
            Grid.SetColumn(headerBackground, 1);
            Grid.SetColumnSpan(headerBackground, 4);
            contentGrid.Children.Add(headerBackground);

            var handHeader = CreateHeaderLabel("lblVisHand", 1);
            handHeader.HorizontalTextAlignment = TextAlignment.Start;
            handHeader.VerticalTextAlignment = TextAlignment.Center;
            handHeader.Margin = new Thickness(4, 0, 0, 0);
            contentGrid.Children.Add(handHeader);

            var winnersHeader = CreateHeaderLabel("lblVisWinners", 2);
            winnersHeader.HorizontalTextAlignment = TextAlignment.Start;
            winnersHeader.VerticalTextAlignment = TextAlignment.Center;
            contentGrid.Children.Add(winnersHeader);

            var potHeader = CreateHeaderLabel("lblVisPot", 3);
            potHeader.HorizontalTextAlignment = TextAlignment.Center;
            potHeader.VerticalTextAlignment = TextAlignment.Center;
            contentGrid.Children.Add(potHeader);

            var cardsHeader = CreateHeaderLabel("lblVisCards", 4);
            cardsHeader.HorizontalTextAlignment = TextAlignment.Center;
            cardsHeader.VerticalTextAlignment = TextAlignment.Center;
            cardsHeader.Margin = new Thickness(-2, 0, 2, 0);
            contentGrid.Children.Add(cardsHeader);

            HandDetailList = new ListView
            {
                BackgroundColor = Color.FromHex("#292D33"),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(HandDetailList, 5);
            Grid.SetColumn(HandDetailList, 1);
            Grid.SetColumnSpan(HandDetailList, 4);
            HandDetailList.ItemTapped += Handle_ItemTapped;
            HandDetailList.ItemTemplate = new DataTemplate(new HandDetailItemTemplate { root = this }.LoadDataTemplate);
            contentGrid.Children.Add(HandDetailList);

            ObjGameTypeList = new GameTypeList
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                IsVisible = false
            };
            Grid.SetRow(ObjGameTypeList, 2);
            Grid.SetRowSpan(ObjGameTypeList, 4);
            Grid.SetColumn(ObjGameTypeList, 1);
            Grid.SetColumnSpan(ObjGameTypeList, 4);
            ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
            contentGrid.Children.Add(ObjGameTypeList);

            CalendarCtrl = new Calendar
            {
                IsVisible = false,
                BackgroundColor = PanelColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                DatesBackgroundColor = PanelColor,
                DatesTextColor = Color.White,
                DatesFontSize = 10,
                BorderWidth = 0,
                BorderColor = PanelColor,
                WeekdaysTextColor = Color.White,
                WeekdaysBackgroundColor = PanelColor,
                WeekdaysFontSize = 12,
                Padding = new Thickness(0),
                DatesBackgroundColorOutsideMonth = PanelColor,
                TitleLabelTextColor = Color.White,
                TitleLabelFontSize = 14,
                SelectedFontSize = 14,
                SelectedBorderWidth = 2,
                SelectedBorderColor = AccentBlue,
                SelectedTextColor = Color.FromHex("#CEBE63"),
                TitleLeftArrowTextColor = AccentBlue,
                TitleRightArrowTextColor = AccentBlue,
                DisableDatesLimitToMaxMinRange = true,
                DisabledBackgroundColor = Color.Transparent,
                DisabledBorderWidth = 0,
                DisabledBorderColor = Color.Transparent,
                DisabledFontSize = 10,
                DisabledTextColor = DisabledGray,
                DatesTextColorOutsideMonth = DisabledGray
            };
            Grid.SetRow(CalendarCtrl, 1);
            Grid.SetRowSpan(CalendarCtrl, 5);
            Grid.SetColumn(CalendarCtrl, 1);
            Grid.SetColumnSpan(CalendarCtrl, 4);
            CalendarCtrl.DateClicked += StartDate_DateClicked;
            contentGrid.Children.Add(CalendarCtrl);

            ActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(ActPageLoder, 5);
            Grid.SetColumn(ActPageLoder, 0);
            Grid.SetColumnSpan(ActPageLoder, 6);
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoader");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoader");
            contentGrid.Children.Add(ActPageLoder);

            panelGrid.Children.Add(contentGrid);
            outerGrid.Children.Add(panelGrid);
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);
            Content = mainLayout;
        }
    }
}
