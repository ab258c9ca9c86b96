/*
 * Builds the tournament registration popup in code: a card centred in a full-size grid inside a
 * RelativeLayout, with views placed through Place and wired through AddTap. The card offers four
 * ways to pay: cash, tourney chips, VIP points and tickets. Each is an option row of two stacked
 * radio images and a label, and the first three have buy-in and available amounts beside them.
 * Amounts bind to the page's BindingContext or to App.objMainUserViewModel, with a
 * CurrencyConverter, also stored in Resources, formatting the cash figures. A hidden ticket
 * picker, Deposit, Cancel and OK buttons and a note label complete the card.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using OBDAVEL.UtilityClasses;
using OBDAVEL.LanguageHelpers;
using OBDAVEL.Views.ActionButton;

namespace OBDAVEL.Views.GlobalTournaments
{
    public partial class TournamentRegistration : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Layout
        Label TournamentFeesLbl;
        Image ImgClosePopup;
        Label lblTbuyIn;
        Label lblTAvailable;
        Image PopupBG;
        /// <summary>
        /// PayCashBtn1 and PayCashBtn2 are the unselected and selected images of one option, placed
        /// in the same cell; the TourneyChips, VIPPoints and UseTickets pairs follow the same
        /// pattern.
        /// </summary>
        Image PayCashBtn1;
        Image PayCashBtn2;
        Label LblPayCash;
        Image TourneyChipsBtn1;
        Image TourneyChipsBtn2;
        Label LblTournyChips;
        Image VIPPointsBtn1;
        Image VIPPointsBtn2;
        Label LblVIPPoints;
        Image UseTicketsBtn1;
        Image UseTicketsBtn2;
        Label LblUseTickets;
        /// <summary>
        /// Starts hidden and sits at row 5 spanning columns 2–3, behind LblTicketName; tapping it,
        /// the label or IconSort all call OnTapSelectTicket.
        /// </summary>
        BoxView PicketBtn;
        Label LblTicketName;
        Image IconSort;
        /// <summary>
        /// Starts hidden and is placed at row 3, column 2 with spans 3 and 2, so it covers rows 3–5
        /// and columns 2–3; selections go to TicketPicker_SelectedIndexChanged.
        /// </summary>
        Picker TicketPicker;
        SubmitImage BtnDeposit;
        SubmitImage BtnCancel;
        SubmitImage BtnOk;
        BoxView Bx_Note;
        Label LblAvailableTicket;

        /// <summary>
        /// Components are 0–255 bytes; AmountTextColor (25, 176, 90) is the same colour as the hex
        /// #19B05A given to the Cancel and OK text, since 0x19 is 25, 0xB0 is 176 and 0x5A is 90.
        /// </summary>
        static readonly Color FeesTextColor = Color.FromRgb(185, 185, 185);
        static readonly Color OptionTextColor = Color.FromRgb(193, 191, 191);
        static readonly Color AmountTextColor = Color.FromRgb(25, 176, 90);
        static readonly Color BoxColor = Color.FromRgb(23, 23, 23);

        /// <summary>
        /// The layout is built in code. mainGrid uses columns 3/94/3 and rows 20/60/20, so the card
        /// fills the middle 94% of the width and 60% of the height. Inside it, row 0 is a fixed 125
        /// units for the header, and the remaining eight rows share the rest by star weight; the
        /// columns are weighted 2/46/20/30/2.
        /// </summary>
        private void InitializeComponent()
        {
            var currencyConverter = new CurrencyConverter();
            Resources = new ResourceDictionary();
            Resources.Add("CurrencyConverter", currencyConverter);
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1.0,
                ScaleOut = 1.0,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(94) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(20) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(60) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(20) });

            var contentGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            foreach (var width in new[] { 2, 46, 20, 30, 2 })
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(width) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(125) });
            foreach (var height in new[] { 10, 10, 10, 10, 10, 25, 15, 10 })
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(height) });

            var background = new Image { Aspect = Aspect.Fill };
            background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            Place(contentGrid, background, 0, 0, 9, 5);

            var header = new Image { Aspect = Aspect.Fill };
            header.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            Place(contentGrid, header, 0, 0, 1, 5);

            TournamentFeesLbl = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = FeesTextColor,
                Text = Translate("TournamentFeesLbl"),
                FontSize = App.DefaultFontSize18
            };
            Place(contentGrid, TournamentFeesLbl, 0, 1, 1, 3);

            ImgClosePopup = new Image
            {
                WidthRequest = 78,
                HeightRequest = 78,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            Place(contentGrid, ImgClosePopup, 0, 3, 1, 2);

            lblTbuyIn = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblBuyIn"),
                FontSize = App.DefaultFontSize12
            };
            Place(contentGrid, lblTbuyIn, 1, 2);

            lblTAvailable = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblAvailable"),
                FontSize = App.DefaultFontSize12
            };
            Place(contentGrid, lblTAvailable, 1, 3);

            PopupBG = new Image
            {
                Source = "TourneyRegistrationBG",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(contentGrid, PopupBG, 2, 1, 4, 3);

            PayCashBtn1 = CreateRadioImage("RadioBtn1", 1, OnPayCash);
            Place(contentGrid, PayCashBtn1, 2, 1);
            PayCashBtn2 = CreateRadioImage("RadioBtn2", 0, OnPayCash);
            Place(contentGrid, PayCashBtn2, 2, 1);
            LblPayCash = CreateOptionLabel("LblPayCash", OnPayCash);
            Place(contentGrid, LblPayCash, 2, 1);
            Place(contentGrid, CreateAmountLabel("BuyInAmount", new Binding("BuyIn", converter: currencyConverter)), 2, 2);
            Place(contentGrid, CreateAmountLabel("CashAvailable", new Binding("PlayerChip", converter: currencyConverter, source: App.objMainUserViewModel)), 2, 3);

            TourneyChipsBtn1 = CreateRadioImage("RadioBtn1", 1, OnPayTourneyChips);
            Place(contentGrid, TourneyChipsBtn1, 3, 1);
            TourneyChipsBtn2 = CreateRadioImage("RadioBtn2", 0, OnPayTourneyChips);
            Place(contentGrid, TourneyChipsBtn2, 3, 1);
            LblTournyChips = CreateOptionLabel("LblTournyChips", OnPayTourneyChips);
            Place(contentGrid, LblTournyChips, 3, 1);
            Place(contentGrid, CreateAmountLabel("TourneyChipsAmount", new Binding("TourneyChips")), 3, 2);
            Place(contentGrid, CreateAmountLabel("TourneyChipsAvailable", new Binding("PlayerTourneyChips", source: App.objMainUserViewModel)), 3, 3);

            VIPPointsBtn1 = CreateRadioImage("RadioBtn1", 1, OnPayVIPPoints);
            Place(contentGrid, VIPPointsBtn1, 4, 1);
            VIPPointsBtn2 = CreateRadioImage("RadioBtn2", 0, OnPayVIPPoints);
            Place(contentGrid, VIPPointsBtn2, 4, 1);
            LblVIPPoints = CreateOptionLabel("lblVIPPoints", OnPayVIPPoints);
            Place(contentGrid, LblVIPPoints, 4, 1);
            Place(contentGrid, CreateAmountLabel("VIPPointsAmount", new Binding("VipPoints")), 4, 2);
            Place(contentGrid, CreateAmountLabel("VIPPointsAvailable", new Binding("VIPChips", source: App.objMainUserViewModel)), 4, 3);

            UseTicketsBtn1 = CreateRadioImage("RadioBtn1", 1, OnUseTickets);
            Place(contentGrid, UseTicketsBtn1, 5, 1);
            UseTicketsBtn2 = CreateRadioImage("RadioBtn2", 0, OnUseTickets);
            Place(contentGrid, UseTicketsBtn2, 5, 1);
            LblUseTickets = CreateOptionLabel("LblUseTickets", OnUseTickets);
            Place(contentGrid, LblUseTickets, 5, 1);

            PicketBtn = new BoxView
            {
                IsVisible = false,
                WidthRequest = 200,
                HeightRequest = 28,
                BackgroundColor = BoxColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };
            AddTap(PicketBtn, OnTapSelectTicket);
            Place(contentGrid, PicketBtn, 5, 2, 1, 2);

            LblTicketName = new Label
            {
                FontSize = App.DefaultFontSize12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 2, 0, 0)
            };
            LblTicketName.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(Label.TextProperty, new Binding("TicketName"));
            AddTap(LblTicketName, OnTapSelectTicket);
            Place(contentGrid, LblTicketName, 5, 2, 1, 2);

            IconSort = new Image
            {
                Source = "icon_sort",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 44,
                WidthRequest = 29,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-15, 0, 15, 0)
            };
            AddTap(IconSort, OnTapSelectTicket);
            Place(contentGrid, IconSort, 5, 3);

            TicketPicker = new Picker
            {
                IsVisible = false,
                TextColor = OptionTextColor,
                Title = "Choose Ticket",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            TicketPicker.SelectedIndexChanged += TicketPicker_SelectedIndexChanged;
            Place(contentGrid, TicketPicker, 3, 2, 3, 2);

            BtnDeposit = CreateSubmitImage("BtnBlank2", "lblDeposit", LayoutOptions.Start, null);
            BtnDeposit.Completed += OnBtnDepositClick;
            Place(contentGrid, BtnDeposit, 6, 1);

            var buttonsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            BtnCancel = CreateSubmitImage("Btn_Blank6", "LblCancel", LayoutOptions.Start, "#19B05A");
            BtnCancel.Completed += OnBtnCancel;
            Grid.SetColumn(BtnCancel, 0);
            buttonsGrid.Children.Add(BtnCancel);

            BtnOk = CreateSubmitImage("Btn_Blank6", "lblOK", LayoutOptions.End, "#19B05A");
            BtnOk.Completed += OnOK;
            Grid.SetColumn(BtnOk, 1);
            buttonsGrid.Children.Add(BtnOk);
            Place(contentGrid, buttonsGrid, 6, 2, 1, 2);

            Bx_Note = new BoxView
            {
                WidthRequest = 127,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = BoxColor
            };
            Place(contentGrid, Bx_Note, 7, 1, 1, 3);

            LblAvailableTicket = new Label
            {
                TextColor = AmountTextColor,
                FontSize = App.DefaultFontSize12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            LblAvailableTicket.SetBinding(Label.TextProperty, new Binding("RegisterTicketNote"));
            Place(contentGrid, LblAvailableTicket, 7, 1, 1, 3);

            Place(mainGrid, contentGrid, 1, 1);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(mainGrid, Constraint.Constant(0), Constraint.Constant(0));
            Content = mainLayout;
        }

        /// <summary>
        /// For example, Star(46) in a row whose weights total 100 takes 46% of the width left after
        /// fixed and auto columns.
        /// </summary>
        static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        /// <summary>
        /// ProvideValue is called with no service provider, so the text is resolved once when the
        /// layout is built and does not follow later language changes.
        /// </summary>
        static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Spans default to 1. The view is added to the grid after its row, column and spans are
        /// set, and it is returned so callers can keep a reference.
        /// </summary>
        static T Place<T>(Grid grid, T view, int row, int column, int rowSpan = 1, int columnSpan = 1) where T : View
        {
            // For example, the background is placed with row 0, column 0, rowSpan 9 and columnSpan
            // 5, so it covers all nine rows and five columns of contentGrid.
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
            return view;
        }

        static void AddTap(View view, EventHandler tapped)
        {
            // Each call adds a new recognizer, so calling AddTap twice on one view would run the
            // handler twice per tap.
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Each option uses two images stacked in the same cell: "RadioBtn1" at full opacity and
        /// "RadioBtn2" at zero opacity. SetTab switches which one shows to mark the selected
        /// option.
        /// </summary>
        static Image CreateRadioImage(string source, double opacity, EventHandler tapped)
        {
            var image = new Image
            {
                IsEnabled = false,
                Source = source,
                Opacity = opacity,
                Margin = new Thickness(5, 0, -5, 0),
                WidthRequest = 38,
                HeightRequest = 38,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            // Both images of a pair and the option label get the same handler, so the option
            // responds wherever in its cell the tap lands.
            AddTap(image, tapped);
            return image;
        }

        /// <summary>
        /// The left margin of 35 moves the option text past the 38-wide radio image in the same
        /// cell.
        /// </summary>
        static Label CreateOptionLabel(string key, EventHandler tapped)
        {
            var label = new Label
            {
                IsEnabled = false,
                Text = Translate(key),
                TextColor = OptionTextColor,
                FontSize = App.DefaultFontSize14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(35, 0, 0, 0)
            };
            AddTap(label, tapped);
            return label;
        }

        /// <summary>
        /// Bindings created without a source resolve against the page's BindingContext. Those given
        /// App.objMainUserViewModel follow the shared user balances instead. The name is the one
        /// x:Name would give.
        /// </summary>
        static Label CreateAmountLabel(string name, Binding textBinding)
        {
            var label = new Label
            {
                StyleId = name,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = App.DefaultFontSize12,
                TextColor = AmountTextColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Only BuyIn and PlayerChip are given the currency converter; tourney chip and VIP
            // point amounts show the bound value unconverted.
            label.SetBinding(Label.TextProperty, textBinding);
            return label;
        }

        /// <summary>
        /// A null checkTextColor leaves that property at the control's default.
        /// </summary>
        static SubmitImage CreateSubmitImage(string source, string key, LayoutOptions horizontalOptions, string checkTextColor)
        {
            var button = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions
            };
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
            button.SetValue(SubmitImage.LabelFontSizeProperty, 15d);
            if (checkTextColor != null)
                button.SetValue(SubmitImage.CheckTextColorProperty, Color.FromHex(checkTextColor));
            button.LabelText = Translate(key);
            // All three buttons, Deposit, Cancel and OK, get this same fixed request of 300 by 100
            // units.
            button.WidthRequest = 300;
            button.HeightRequest = 100;
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            // The pressed scale of 0.9 against the regular 1.0 shrinks the button by 10% while it
            // is held.
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            return button;
        }
        #endregion
    }
}
