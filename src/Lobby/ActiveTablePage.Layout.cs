/*
 * Builds the active-tables page in code: a background, Active and Watcher tabs, a two-column
 * pull-to-refresh table list, and a loader bound to IsBusy.
 */
using System;
using OBDAVEL.LanguageHelpers;
using OBDAVEL.UtilityClasses;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace OBDAVEL.Views.Lobby
{
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// The grid's column stars add up to 100. The Active tab takes the 45 column and Watcher
        /// spans 20 plus 25, so both tabs are equally wide.
        /// </summary>
        private Grid grdActiveTab;
        private Image BackgroungBG;
        private Image ImgActiveTabBG;
        private Image ImgWatcherTabBG;
        private Label lblActiveTab;
        private Label lblWatcherTab;
        private Label lblActiveTable;
        private FlowListView ActiveTableList;
        private ActivityIndicator LoginPageLoder;

        /// <summary>
        /// Builds the lobby grid in code; later children draw over earlier ones.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.Add("LocalDateTimeConverter", new UTCDateTimeToDeviceDateTimeConverterClubMTT());
            resources.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());
            resources.Add("DSFValueConvert", new DSFValueConverter());
            resources.Add("GameIDToGameTypeIconConverter", new GameIDToGameTypeIconConverter());
            Resources = resources;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.BackgroundColor = Color.Black;
            ControlTemplate = (ControlTemplate)Xamarin.Forms.Application.Current.Resources["NavigationBarTemplate"];

            var mainLayout = new RelativeLayout();

            grdActiveTab = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            RelativeLayout.SetHeightConstraint(grdActiveTab, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(grdActiveTab, Constraint.RelativeToParent(parent => parent.Width));
            grdActiveTab.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grdActiveTab.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            grdActiveTab.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grdActiveTab.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grdActiveTab.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grdActiveTab.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Star) });
            grdActiveTab.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            grdActiveTab.RowDefinitions.Add(new RowDefinition { Height = new GridLength(86, GridUnitType.Star) });
            grdActiveTab.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });

            BackgroungBG = new Image
            {
                Source = "tourneyLobbyBG",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(BackgroungBG, 0);
            Grid.SetRowSpan(BackgroungBG, 4);
            Grid.SetColumn(BackgroungBG, 0);
            Grid.SetColumnSpan(BackgroungBG, 5);
            RelativeLayout.SetWidthConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(BackgroungBG, Constraint.RelativeToParent(parent => parent.Height));
            grdActiveTab.Children.Add(BackgroungBG);

            var tabBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(35, 35, 44, 112),
                CornerRadius = 0
            };
            Grid.SetRow(tabBackground, 1);
            Grid.SetColumn(tabBackground, 1);
            Grid.SetColumnSpan(tabBackground, 3);
            grdActiveTab.Children.Add(tabBackground);

            ImgActiveTabBG = new Image
            {
                Source = "ImgTabOver",
                Margin = new Thickness(5, 5, 0, 5),
                Aspect = Aspect.Fill,
                Opacity = 1
            };
            Grid.SetRow(ImgActiveTabBG, 1);
            Grid.SetColumn(ImgActiveTabBG, 1);
            grdActiveTab.Children.Add(ImgActiveTabBG);

            ImgWatcherTabBG = new Image
            {
                Source = "ImgTabOver",
                Margin = new Thickness(0, 5, 5, 5),
                Aspect = Aspect.Fill,
                Opacity = 0
            };
            Grid.SetRow(ImgWatcherTabBG, 1);
            Grid.SetColumn(ImgWatcherTabBG, 2);
            Grid.SetColumnSpan(ImgWatcherTabBG, 2);
            grdActiveTab.Children.Add(ImgWatcherTabBG);

            lblActiveTab = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblActive" }.ProvideValue(null),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = App.DefaultFontSize12
            };
            Grid.SetRow(lblActiveTab, 1);
            Grid.SetColumn(lblActiveTab, 1);
            var activeTap = new TapGestureRecognizer();
            activeTap.Tapped += Active_Clicked;
            lblActiveTab.GestureRecognizers.Add(activeTap);
            grdActiveTab.Children.Add(lblActiveTab);

            lblWatcherTab = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblWatcher" }.ProvideValue(null),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = App.DefaultFontSize12
            };
            Grid.SetRow(lblWatcherTab, 1);
            Grid.SetColumn(lblWatcherTab, 2);
            Grid.SetColumnSpan(lblWatcherTab, 2);
            var watcherTap = new TapGestureRecognizer();
            watcherTap.Tapped += Watcher_Clicked;
            lblWatcherTab.GestureRecognizers.Add(watcherTap);
            grdActiveTab.Children.Add(lblWatcherTab);

            var listBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(35, 35, 44, 112),
                CornerRadius = 0,
                BorderColor = Color.FromRgba(50, 51, 63, 64),
                BorderThickness = 3,
                Margin = new Thickness(20, 20, 20, 0)
            };
            Grid.SetRow(listBackground, 2);
            Grid.SetColumn(listBackground, 0);
            Grid.SetColumnSpan(listBackground, 5);
            grdActiveTab.Children.Add(listBackground);

            lblActiveTable = new Label
            {
                Text = (string)new TranslateExtension { Text = "lblActiveTable" }.ProvideValue(null),
                FontSize = App.DefaultFontSize25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            lblActiveTable.SetDynamicResource(StyleProperty, "CommonLabelColor");
            Grid.SetRow(lblActiveTable, 2);
            Grid.SetColumn(lblActiveTable, 0);
            Grid.SetColumnSpan(lblActiveTable, 5);
            grdActiveTab.Children.Add(lblActiveTable);

            ActiveTableList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(20, 20, 20, 0),
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(ActiveTableList, 2);
            Grid.SetColumn(ActiveTableList, 0);
            Grid.SetColumnSpan(ActiveTableList, 5);
            ActiveTableList.FlowItemTapped += Handle_ItemTapped;
            ActiveTableList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            ActiveTableList.SetBinding(ListView.RefreshCommandProperty, "ActiveTableRefreshCommand");
            var cellTemplate = new ActiveTableCardTemplate { page = this };
            var template = new DataTemplate(cellTemplate.LoadDataTemplate);
            cellTemplate.parentValues = new object[] { template, ActiveTableList, grdActiveTab, mainLayout, this };
            ActiveTableList.FlowColumnTemplate = template;
            grdActiveTab.Children.Add(ActiveTableList);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(LoginPageLoder, 0);
            Grid.SetRowSpan(LoginPageLoder, 4);
            Grid.SetColumn(LoginPageLoder, 0);
            Grid.SetColumnSpan(LoginPageLoder, 5);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            LoginPageLoder.SetBinding(IsVisibleProperty, "IsBusy");
            grdActiveTab.Children.Add(LoginPageLoder);

            ((Layout<View>)mainLayout).Children.Add(grdActiveTab);
            Content = mainLayout;
        }
    }
}
