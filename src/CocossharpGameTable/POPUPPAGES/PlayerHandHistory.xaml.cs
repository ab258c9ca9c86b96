/*
 * Shows a player's hand history in a popup whose whole layout is built in code: one hand's
 * details, or a tappable list of all hands. GetHandHistory loads the hands through the view model
 * into Hands and fills the list. It then shows the hand at SelectedIndex, or a "no hands played"
 * label when the list is empty. ShowHandDetails makes a hand the page's binding context, which
 * drives the header labels, and puts its rounds in the detail list. The two bottom buttons swap
 * between the detail view and the list, and tapping a list row brings that hand's details back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using OBDAVEL.LanguageHelpers;
using OBDAVEL.NativeControls;
using OBDAVEL.UtilityClasses;
using OBDAVEL.ViewModels.GameTables;
using OBDAVEL.Views.ActionButton;
using OBDAVEL.Views.CommanPages;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, System.IDisposable
    {
        #region Fields
        /// <summary>
        /// Index of the hand GetHandHistory shows first; it is clamped to the last hand, so 5 with
        /// 3 hands shows index 2.
        /// </summary>
        public int SelectedIndex;
        /// <summary>
        /// Both buttons sit in the same grid cell, and the handlers keep only one of them visible
        /// at a time.
        /// </summary>
        private SubmitImage OnClickHandHistoryImage, OnClickReturnImage;
        /// <summary>
        /// Both panels fill content row 1 and are toggled by IsVisible, so only one of them is
        /// shown.
        /// </summary>
        private Grid LastHandDetails, HandHistoryListGrid;
        private Label lblHandStartTime, lblHandNumber, lblHandBlinds, lblTourId, lblNoHandsPlayed;
        private ListView LastHandDetailsListView, HandHistoryListview;
        private LoadingPage PageLoader;
        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// Replaced on each load; OnClickReturn reads its first entry and Dispose clears it.
        /// </summary>
        private List<HandHistoryDetails> Hands = new List<HandHistoryDetails>();
        #endregion

        /// <summary>
        /// The converters are registered in Resources first because the header bindings below fetch
        /// them by key. The popup is a 90/10 star split, and the transparent right tenth closes the
        /// page when tapped. Content rows are 7/80/13 for the header, the swapped detail or list
        /// panels and the buttons. The loader spans the last two rows so it covers both panels and
        /// the buttons. Each template loader keeps a reference to this page as root, which its rows
        /// use to build cells and converters.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "cardConverter", new CardConverter() },
                { "HHGameStatus", new HandHistoryGameStatus() },
                { "HHFaceCards", new HandHistoryFaceCards() },
                { "HHPlayerPosition", new HandHistoryPlayerPosition() },
                { "HHPlayerAction", new HandHistoryPlayerAction() },
                { "HHHidePreflop", new HandHistoryHidePreflop() },
                { "HHStartDate", new HandHistoryStartDate() },
                { "HHHandStrength", new HandHistoryHandStrength() },
                { "HHWinnerTextColor", new HandHistoryWinnerText() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() },
                { "HHCardPOSX", new HandHistoryCardPOSX() }
            };

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1.0,
                ScaleOut = 1.0,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var popupGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            RelativeLayout.SetHeightConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Width));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(41, 45, 51, 255),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            popupGrid.Children.Add(panelBackground);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(33, 32, 41, 255),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            contentGrid.Children.Add(headerBackground);

            var titleLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblHandDetails" }.ProvideValue(null),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            contentGrid.Children.Add(titleLabel);

            OnClickHandHistoryImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelFontSizeProperty, 15d);
            OnClickHandHistoryImage.SetValue(BiDi.WidthProperty, 390d);
            OnClickHandHistoryImage.SetValue(BiDi.HeightProperty, 90d);
            OnClickHandHistoryImage.LabelText = (string)new TranslateExtension { Text = "lblHandHistory" }.ProvideValue(null);
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1.0);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage);

            OnClickReturnImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.SetValue(SubmitImage.LabelFontSizeProperty, 15d);
            OnClickReturnImage.SetValue(BiDi.WidthProperty, 390d);
            OnClickReturnImage.SetValue(BiDi.HeightProperty, 90d);
            OnClickReturnImage.LabelText = (string)new TranslateExtension { Text = "lblLastHand" }.ProvideValue(null);
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1.0);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage);

            LastHandDetails = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var detailsHeaderBackground = new BoxView { BackgroundColor = Color.FromRgba(38, 38, 50, 255) };
            Grid.SetRow(detailsHeaderBackground, 0);
            Grid.SetColumn(detailsHeaderBackground, 0);
            Grid.SetColumnSpan(detailsHeaderBackground, 2);
            LastHandDetails.Children.Add(detailsHeaderBackground);

            lblHandStartTime = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(5, 7, 0, 0)
            };
            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: (IValueConverter)Resources["HHStartDate"]));
            LastHandDetails.Children.Add(lblHandStartTime);

            lblHandNumber = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(5, 0, 0, 7)
            };
            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            var handNumberText = new FormattedString();
            handNumberText.Spans.Add(new Span { Text = (string)new TranslateExtension { Text = "lblHandID" }.ProvideValue(null) });
            var handNumberSpan = new Span();
            handNumberSpan.SetBinding(Span.TextProperty, new Binding("HHCurentHandNo", stringFormat: ": {0}"));
            handNumberText.Spans.Add(handNumberSpan);
            lblHandNumber.FormattedText = handNumberText;
            LastHandDetails.Children.Add(lblHandNumber);

            lblHandBlinds = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(0, 7, 0, 0)
            };
            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            var blindsText = new FormattedString();
            blindsText.Spans.Add(new Span { Text = (string)new TranslateExtension { Text = "lblbtnBlinds" }.ProvideValue(null) });
            var blindsSpan = new Span();
            blindsSpan.SetBinding(Span.TextProperty, new Binding("HHCurentHandBlinds", converter: (IValueConverter)Resources["BigNumberToKMBConverter"], stringFormat: ":{0}"));
            blindsText.Spans.Add(blindsSpan);
            lblHandBlinds.FormattedText = blindsText;
            LastHandDetails.Children.Add(lblHandBlinds);

            lblTourId = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(0, 0, 0, 7)
            };
            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            var tourIdText = new FormattedString();
            tourIdText.Spans.Add(new Span { Text = (string)new TranslateExtension { Text = "lblTourID" }.ProvideValue(null) });
            var tourIdSpan = new Span();
            tourIdSpan.SetBinding(Span.TextProperty, new Binding("HHTourId", stringFormat: ": {0}"));
            tourIdText.Spans.Add(tourIdSpan);
            lblTourId.FormattedText = tourIdText;
            LastHandDetails.Children.Add(lblTourId);

            LastHandDetailsListView = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.FromRgba(31, 31, 41, 255),
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            var lastHandTemplateLoader = new LastHandDetailsItemTemplate { root = this };
            var lastHandTemplate = new DataTemplate(lastHandTemplateLoader.LoadDataTemplate);
            lastHandTemplateLoader.parentValues = new object[] { lastHandTemplate, LastHandDetailsListView, LastHandDetails, contentGrid, popupGrid, mainLayout, this };
            LastHandDetailsListView.ItemTemplate = lastHandTemplate;
            LastHandDetails.Children.Add(LastHandDetailsListView);
            contentGrid.Children.Add(LastHandDetails);

            HandHistoryListGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                Margin = new Thickness(0, 0, 0, 10)
            };
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            var handHistoryTemplateLoader = new HandHistoryItemTemplate { root = this };
            var handHistoryTemplate = new DataTemplate(handHistoryTemplateLoader.LoadDataTemplate);
            handHistoryTemplateLoader.parentValues = new object[] { handHistoryTemplate, HandHistoryListview, HandHistoryListGrid, contentGrid, popupGrid, mainLayout, this };
            HandHistoryListview.ItemTemplate = handHistoryTemplate;
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            contentGrid.Children.Add(HandHistoryListGrid);

            lblNoHandsPlayed = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblNoHandsPlayed" }.ProvideValue(null),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            contentGrid.Children.Add(lblNoHandsPlayed);

            PageLoader = new LoadingPage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            contentGrid.Children.Add(PageLoader);

            popupGrid.Children.Add(contentGrid);
            ((ICollection<View>)mainLayout.Children).Add(popupGrid);
            Content = mainLayout;
        }

        #region Hands
        /// <summary>
        /// The player's hands from the server, the last one first; the hand at SelectedIndex is
        /// shown, or the "no hands played" label when there is none.
        /// </summary>
        private async void GetHandHistory()
        {
            // The method is async void, so every failure must be caught here, and the loader is
            // hidden on both paths so it never stays on screen.
            try
            {
                PageLoader.IsVisible = true;
                // The await returns to the page before the list, labels and loader are touched.
                Hands = await vm.GetPlayerHandHistory();
                HandHistoryListview.ItemsSource = Hands;
                if (Hands.Count > 0)
                {
                    // Math.Min keeps a stale or large SelectedIndex inside the list: with 4 hands
                    // and SelectedIndex 9, Hands[3] is shown.
                    ShowHandDetails(Hands[Math.Min(SelectedIndex, Hands.Count - 1)]);
                }
                else
                {
                    LastHandDetails.IsVisible = false;
                    // The history button is hidden too, since there is no list to open.
                    OnClickHandHistoryImage.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
                PageLoader.IsVisible = false;
            }
            catch (Exception ex)
            {
                PageLoader.IsVisible = false;
                ModCommon.TraceLog("Error PlayerHandHistory-GetHandHistory " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The hand's start, number, blinds and tournament head the page (its binding context);
        /// its rounds, with the players' actions, fill the list below.
        /// </summary>
        private void ShowHandDetails(HandHistoryDetails Hand)
        {
            // The header bindings (start date, hand number, blinds, tour id) resolve against this
            // hand.
            BindingContext = Hand;
            LastHandDetailsListView.ItemsSource = Hand.ObjGamestatus;
            // The list panel is hidden so that a tap in the list lands back on the detail view.
            HandHistoryListGrid.IsVisible = false;
            LastHandDetails.IsVisible = true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Swaps the detail view for the list, and the history button for the return button.
        /// </summary>
        private void OnClickHandHistory(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-OnClickHandHistory " + ex.Message.ToString());
            }
        }

        private void OnClickReturn(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Returning always shows the first hand in the list, not the hand at
                // SelectedIndex. This button is only reachable after the list was opened, which
                // needs at least one hand.
                ShowHandDetails(Hands[0]);
                OnClickReturnImage.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-OnClickReturn " + ex.Message.ToString());
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Only HandHistoryDetails items are shown; any other tapped item is ignored.
                if (e.Item is HandHistoryDetails Hand)
                {
                    ShowHandDetails(Hand);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-HandHistoryListview_ItemTapped " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerHandHistory-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        private void ClosePopup()
        {
            // Removing is skipped unless the page is actually on the popup stack; the removal is
            // not awaited.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this);
            }
        }

        public void Dispose()
        {
            // Detaching both ItemsSource values before clearing Hands stops the lists from showing
            // stale rows.
            HandHistoryListview.ItemsSource = null;
            LastHandDetailsListView.ItemsSource = null;
            Hands.Clear();
        }
        #endregion

        #region Templates
        /// <summary>
        /// One round of the hand: its name, the board cards, the hand strength and the pot, then
        /// the players' actions in that round.
        /// </summary>
        private sealed class LastHandDetailsItemTemplate
        {
            internal PlayerHandHistory root;
            /// <summary>
            /// Filled in by InitializeComponent with the template, list, panel, content grid, popup
            /// grid, layout and page, in that order.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var grid = new Grid { Padding = 0, ColumnSpacing = 0, RowSpacing = 0 };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // There are twelve star columns summing to 100, so each weight is a percentage:
                // column 1 takes 24% of the row width.
                foreach (double Width in new double[] { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 })
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Width, GridUnitType.Star) });

                var roundBackground = new BoxView { BackgroundColor = Color.FromHex("#262632") };
                // Whether the round's background and pot are shown is decided by the HHHidePreflop
                // converter from GameStatus, with parameter "0".
                roundBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: root.FindConverter("HHHidePreflop"), converterParameter: "0"));
                // The arguments are left, right, top and bottom, so this spans columns 1 to 11 of
                // row 0.
                grid.Children.Add(roundBackground, 1, 12, 0, 1);

                var gameStatus = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize13, Margin = new Thickness(5, 0, 0, 0), HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                gameStatus.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: root.FindConverter("HHGameStatus")));
                grid.Children.Add(gameStatus, 1, 4, 0, 1);

                // Cards go in columns 2, 3, 4, 6 and 8, with the 1% columns 5 and 7 as gaps. Each
                // slot passes its index as the converter parameter, so the same ActionValues
                // yields a separate image per slot.
                int[] CardColumns = { 2, 3, 4, 6, 8 };
                for (int CardIndex = 0; CardIndex < CardColumns.Length; CardIndex++)
                {
                    var faceCard = new Image { HeightRequest = 143, WidthRequest = 102, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = CardIndex < 3 ? LayoutOptions.Center : LayoutOptions.Start };
                    faceCard.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: root.FindConverter("HHFaceCards"), converterParameter: CardIndex.ToString()));
                    grid.Children.Add(faceCard, CardColumns[CardIndex], 0);
                }

                var handStrength = new Label { TextColor = Color.FromHex("#F0F01E"), FontSize = App.DefaultFontSize10, Margin = new Thickness(5, 0, 0, 0), LineBreakMode = LineBreakMode.CharacterWrap, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                // The raw ActionValues text is shown, and HHHandStrength decides from the same
                // value whether it is visible; it shares row 0 with the card columns it spans.
                handStrength.SetBinding(Label.TextProperty, "ActionValues");
                handStrength.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionValues", converter: root.FindConverter("HHHandStrength")));
                grid.Children.Add(handStrength, 3, 9, 0, 1);

                var actionAmount = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize12, Margin = new Thickness(0, 0, 5, 0), HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center };
                // "0.##" drops trailing zeros: 3 shows "3", 12.50 shows "12.5" and 1.234 shows
                // "1.23".
                actionAmount.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
                actionAmount.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: root.FindConverter("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(actionAmount, 9, 11, 0, 1);

                // The players' actions of the round, one row each.
                var playerActions = new StackLayout { Spacing = 0 };
                BindableLayout.SetItemTemplate(playerActions, root.CreatePlayerHandHistoryItemTemplate());
                // Each entry of the round's GHH collection becomes one row built from the shared
                // player template.
                playerActions.SetBinding(BindableLayout.ItemsSourceProperty, "GHH");
                grid.Children.Add(playerActions, 1, 12, 1, 2);

                return new NativeViewCell { View = grid };
            }
        }

        /// <summary>
        /// One hand of the list: the player's cards, the board, the hand number and the player.
        /// </summary>
        private sealed class HandHistoryItemTemplate
        {
            internal PlayerHandHistory root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // The list row is built by the page itself, so both lists share the page's
                // builders.
                return root.CreateHandHistoryCell();
            }
        }
        #endregion
    }
}
