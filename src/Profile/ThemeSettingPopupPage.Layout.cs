/*
 * Builds the theme settings popup in code: a header, three two-column item lists with reset icons
 * and tap handlers, and back and save buttons.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

using OBDAVEL.UtilityClasses;
using Newtonsoft.Json;

using OBDAVEL.LanguageHelpers;
using OBDAVEL.Views.ActionButton;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace OBDAVEL.Views.Profile
{
    public partial class ThemeSettingPopupPage : PopupPage
    {
        /// <summary>
        /// The content grid fills the middle star cell, which is 94% of the width and 84% of the
        /// height, leaving a 3% side margin and an 8% top and bottom margin.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromHex("#99070810");
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var outerScroll = new ScrollView();
            var relativeLayout = new RelativeLayout();

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            var headerRow = new RowDefinition();
            headerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
            contentGrid.RowDefinitions.Add(headerRow);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            var footerRow = new RowDefinition();
            footerRow.SetValue(BiDi.RowHeightProperty, new GridLength(125));
            contentGrid.RowDefinitions.Add(footerRow);

            // Popup background
            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            contentGrid.Children.Add(backgroundImage);

            // Header
            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            contentGrid.Children.Add(headerImage);

            lblThemeSettHdr = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblThemeSettHdr, 0);
            Grid.SetColumn(lblThemeSettHdr, 0);
            Grid.SetColumnSpan(lblThemeSettHdr, 4);
            lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblThemeSettHdr.Text = (string)new TranslateExtension { Text = "lblThemeSettHdr" }.ProvideValue(null);
            lblThemeSettHdr.FontSize = App.DefaultFontSize20;
            contentGrid.Children.Add(lblThemeSettHdr);

            ImgClosePopup = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            ImgClosePopup.SetValue(BiDi.WidthProperty, 78d);
            ImgClosePopup.SetValue(BiDi.HeightProperty, 78d);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            contentGrid.Children.Add(ImgClosePopup);

            // Scrollable theme lists
            var innerScroll = new ScrollView();
            Grid.SetRow(innerScroll, 1);
            Grid.SetColumn(innerScroll, 1);
            Grid.SetColumnSpan(innerScroll, 2);

            var innerGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            foreach (var rowHeight in new double[] { 65, 65, 1000, 65, 800, 65, 660 })
            {
                var row = new RowDefinition();
                row.SetValue(BiDi.RowHeightProperty, new GridLength(rowHeight));
                innerGrid.RowDefinitions.Add(row);
            }

            var resetAllImage = new Image
            {
                Source = ImageSource.FromFile("IconResetAll"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(resetAllImage, 0);
            Grid.SetColumn(resetAllImage, 0);
            Grid.SetColumnSpan(resetAllImage, 2);
            resetAllImage.SetValue(BiDi.WidthProperty, 55d);
            resetAllImage.SetValue(BiDi.HeightProperty, 55d);
            var resetAllTap = new TapGestureRecognizer();
            resetAllTap.Tapped += OnResetTapClick;
            resetAllImage.GestureRecognizers.Add(resetAllTap);
            innerGrid.Children.Add(resetAllImage);

            // Table section
            var tableLabelBackground = new Image
            {
                Source = ImageSource.FromFile("label_bg"),
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill
            };
            Grid.SetRow(tableLabelBackground, 1);
            Grid.SetColumn(tableLabelBackground, 0);
            Grid.SetColumnSpan(tableLabelBackground, 2);
            innerGrid.Children.Add(tableLabelBackground);

            lbltable = new Label
            {
                Text = (string)new TranslateExtension { Text = "lbltable" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lbltable, 1);
            Grid.SetColumn(lbltable, 0);
            Grid.SetColumnSpan(lbltable, 2);
            innerGrid.Children.Add(lbltable);

            var tableResetImage = new Image
            {
                Source = ImageSource.FromFile("IconReset"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tableResetImage, 1);
            Grid.SetColumn(tableResetImage, 0);
            tableResetImage.SetValue(BiDi.WidthProperty, 55d);
            tableResetImage.SetValue(BiDi.HeightProperty, 55d);
            var tableResetTap = new TapGestureRecognizer();
            tableResetTap.Tapped += OnTableResetClick;
            tableResetImage.GestureRecognizers.Add(tableResetTap);
            innerGrid.Children.Add(tableResetImage);

            TableItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TableItemList, 2);
            Grid.SetColumn(TableItemList, 0);
            Grid.SetColumnSpan(TableItemList, 2);
            TableItemList.FlowItemTapped += ItemTapped;
            var tableTemplateLoader = new TableItemTemplateLoader { root = this };
            var tableTemplate = new DataTemplate(tableTemplateLoader.LoadDataTemplate);
            tableTemplateLoader.parentValues = new object[] { tableTemplate, TableItemList, innerGrid, innerScroll, contentGrid, mainGrid, relativeLayout, outerScroll, this };
            TableItemList.FlowColumnTemplate = tableTemplate;
            innerGrid.Children.Add(TableItemList);

            // Face card section
            var faceCardLabelBackground = new Image
            {
                Source = ImageSource.FromFile("label_bg"),
                Aspect = Aspect.Fill
            };
            Grid.SetRow(faceCardLabelBackground, 3);
            Grid.SetColumn(faceCardLabelBackground, 0);
            Grid.SetColumnSpan(faceCardLabelBackground, 2);
            innerGrid.Children.Add(faceCardLabelBackground);

            lblFacecard = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblFacecard" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lblFacecard, 3);
            Grid.SetColumn(lblFacecard, 0);
            Grid.SetColumnSpan(lblFacecard, 2);
            innerGrid.Children.Add(lblFacecard);

            var faceCardResetImage = new Image
            {
                Source = ImageSource.FromFile("IconReset"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(faceCardResetImage, 3);
            Grid.SetColumn(faceCardResetImage, 0);
            faceCardResetImage.SetValue(BiDi.WidthProperty, 55d);
            faceCardResetImage.SetValue(BiDi.HeightProperty, 55d);
            var faceCardResetTap = new TapGestureRecognizer();
            faceCardResetTap.Tapped += OnFaceCardResetClick;
            faceCardResetImage.GestureRecognizers.Add(faceCardResetTap);
            innerGrid.Children.Add(faceCardResetImage);

            FaceCardItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(FaceCardItemList, 4);
            Grid.SetColumn(FaceCardItemList, 0);
            Grid.SetColumnSpan(FaceCardItemList, 2);
            FaceCardItemList.FlowItemTapped += FaceCardTapped;
            var faceCardTemplateLoader = new FaceCardItemTemplateLoader { root = this };
            var faceCardTemplate = new DataTemplate(faceCardTemplateLoader.LoadDataTemplate);
            faceCardTemplateLoader.parentValues = new object[] { faceCardTemplate, FaceCardItemList, innerGrid, innerScroll, contentGrid, mainGrid, relativeLayout, outerScroll, this };
            FaceCardItemList.FlowColumnTemplate = faceCardTemplate;
            innerGrid.Children.Add(FaceCardItemList);

            // Back card section
            var backCardLabelBackground = new Image
            {
                Source = ImageSource.FromFile("label_bg"),
                Aspect = Aspect.Fill
            };
            Grid.SetRow(backCardLabelBackground, 5);
            Grid.SetColumn(backCardLabelBackground, 0);
            Grid.SetColumnSpan(backCardLabelBackground, 2);
            innerGrid.Children.Add(backCardLabelBackground);

            lblBackcard = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblBackcard" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lblBackcard, 5);
            Grid.SetColumn(lblBackcard, 0);
            Grid.SetColumnSpan(lblBackcard, 2);
            innerGrid.Children.Add(lblBackcard);

            var backCardResetImage = new Image
            {
                Source = ImageSource.FromFile("IconReset"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(backCardResetImage, 5);
            Grid.SetColumn(backCardResetImage, 0);
            backCardResetImage.SetValue(BiDi.WidthProperty, 55d);
            backCardResetImage.SetValue(BiDi.HeightProperty, 55d);
            var backCardResetTap = new TapGestureRecognizer();
            backCardResetTap.Tapped += OnBackCardResetClick;
            backCardResetImage.GestureRecognizers.Add(backCardResetTap);
            innerGrid.Children.Add(backCardResetImage);

            BackCardItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(BackCardItemList, 6);
            Grid.SetColumn(BackCardItemList, 0);
            Grid.SetColumnSpan(BackCardItemList, 2);
            BackCardItemList.FlowItemTapped += BackCardTapped;
            var backCardTemplateLoader = new BackCardItemTemplateLoader { root = this };
            var backCardTemplate = new DataTemplate(backCardTemplateLoader.LoadDataTemplate);
            backCardTemplateLoader.parentValues = new object[] { backCardTemplate, BackCardItemList, innerGrid, innerScroll, contentGrid, mainGrid, relativeLayout, outerScroll, this };
            BackCardItemList.FlowColumnTemplate = backCardTemplate;
            innerGrid.Children.Add(BackCardItemList);

            innerScroll.Content = innerGrid;
            contentGrid.Children.Add(innerScroll);

            // Footer
            ImgFooterBG = new Image
            {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1)
            };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            contentGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.SetValue(BiDi.WidthProperty, 390d);
            LblBack.SetValue(BiDi.HeightProperty, 90d);
            LblBack.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            LblBack.LabelText = (string)new TranslateExtension { Text = "LblBack" }.ProvideValue(null);
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            contentGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.SetValue(BiDi.WidthProperty, 390d);
            lblSaveButton.SetValue(BiDi.HeightProperty, 90d);
            lblSaveButton.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            lblSaveButton.LabelText = (string)new TranslateExtension { Text = "lblSaveButton" }.ProvideValue(null);
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            contentGrid.Children.Add(lblSaveButton);

            mainGrid.Children.Add(contentGrid);
            relativeLayout.Children.Add(mainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            outerScroll.Content = relativeLayout;
            Content = outerScroll;
        }
    }
}
