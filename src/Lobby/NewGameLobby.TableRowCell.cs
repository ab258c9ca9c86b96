/*
 * Builds the lobby's table-list row in code as a RippleViewCell whose content is a two-row,
 * five-column Grid. Text, visibility and progress views bind by path to the item the cell is bound
 * to, while the icon images bind to fixed ImageSources from AnimationCLS. Converters are fetched
 * by key through FindLobbyResource, so those keys must resolve before CreateTableRowCell runs.
 * Children are added in drawing order, so later views paint over earlier ones in shared cells.
 */
namespace OBDAVEL.Views.Lobby;

using System;
using Xamarin.Forms;
using OBDAVEL.NativeControls;
using OBDAVEL.UtilityClasses;
using Color = Xamarin.Forms.Color;

public partial class NewGameLobby : ContentPage, IDisposable
{
    /// <summary>
    /// Looks in the page's own Resources first and falls back to the application dictionary, whose
    /// indexer throws for a missing key; callers cast the result to IValueConverter, which throws
    /// if the entry is not a converter.
    /// </summary>
    private object FindLobbyResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current.Resources[key];
    }

    private RippleViewCell CreateTableRowCell()
    {
        var cell = new RippleViewCell();

        var rowGrid = new Grid
        {
            RowSpacing = 1,
            ColumnSpacing = 0,
            BackgroundColor = Color.Transparent,
            Margin = new Thickness(2, 4, 2, 4)
        };
        // Star weights 37, 14, 27, 20 and 18 sum to 116, so the first column takes 37/116, about
        // 32% of the width, and the others share the rest in proportion.
        rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37, GridUnitType.Star) });
        rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });
        rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) });
        rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
        rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });
        // Fixed row heights of 96 and 89 plus the 1 unit of RowSpacing give each row a height of
        // 186.
        rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(96) });
        rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(89) });

        // Leaves ColumnSpan at its default of 1 unless the caller set it before calling, as the
        // background does.
        void Place(View view, int column, int row, int rowSpan)
        {
            Grid.SetColumn(view, column);
            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowSpan);
            rowGrid.Children.Add(view);
        }

        var background = new Image
        {
            Aspect = Aspect.Fill,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        // The "." path with an explicit source binds to the ImageSource itself, so this image
        // ignores the row's binding context.
        background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
        Grid.SetColumnSpan(background, 5);
        // Added first and spanning all five columns and both rows, so it sits underneath every
        // later view.
        Place(background, 0, 0, 2);

        var tableName = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            FontSize = App.DefaultFontSize14,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(10, 5, 0, 0)
        };
        tableName.SetBinding(Label.TextProperty, "TableName");
        tableName.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: (IValueConverter)FindLobbyResource("TableNameColor")));
        // The name takes only row 0 of column 0; row 1 below it holds the flags strip.
        Place(tableName, 0, 0, 1);

        var gameTypeIcon = new Image
        {
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 130,
            HeightRequest = 43
        };
        gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID", converter: (IValueConverter)FindLobbyResource("GameIDToGameTypeIconConverter")));
        Place(gameTypeIcon, 1, 0, 2);

        var flags = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 5,
            Margin = new Thickness(10, -5, 0, 5),
            FlowDirection = FlowDirection.MatchParent
        };

        // Icons appear left to right in call order; a null path leaves the icon with no IsVisible
        // binding, so it shows on every row.
        void AddFlag(ImageSource icon, string visibilityPath)
        {
            var flag = new Image
            {
                WidthRequest = 36,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            flag.SetBinding(Image.SourceProperty, new Binding(".", source: icon));
            if (visibilityPath != null)
                flag.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            flags.Children.Add(flag);
        }

        AddFlag(AnimationCLS.Image_Badbeat, "IsBadBeatJackpot");
        AddFlag(AnimationCLS.Image_Private, "IsPassword");
        AddFlag(AnimationCLS.Image_Anonymous, "IsAnonymous");
        AddFlag(AnimationCLS.Image_Runittwice, "IsRITTable");
        AddFlag(AnimationCLS.Image_Fast, "IsFast");
        AddFlag(AnimationCLS.Image_Turbo, "IsTourbo");
        // The waiting icon has no visibility binding, and the count label added next sits just to
        // its right, before the bomb-pot flag.
        AddFlag(AnimationCLS.Image_Waiting, null);

        var waitingPlayers = new Label
        {
            TextColor = Color.FromRgb(157, 183, 215),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            FontSize = App.DefaultFontSize13
        };
        waitingPlayers.SetBinding(Label.TextProperty, "WaitingPlrs");
        flags.Children.Add(waitingPlayers);

        AddFlag(AnimationCLS.Image_BombPot, "IsBombPot");
        Place(flags, 0, 1, 1);

        var blindsGrid = new Grid
        {
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The label is placed without a column index, so it lands in the Auto column and the Star
        // column only takes up spare width.
        blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        var blindsSpan = new Span
        {
            FontFamily = "RobotoRegular",
            FontSize = App.DefaultFontSize13,
            TextColor = Color.White,
            FontAttributes = FontAttributes.None
        };
        // The StringFormat is applied to the converter's output, so "{0:F2}" gives two decimals
        // only when that output is numeric.
        blindsSpan.SetBinding(Span.TextProperty, new Binding("Blinds", converter: (IValueConverter)FindLobbyResource("BigNumberToKMBConverter"), stringFormat: "{0:F2}"));
        var blindsText = new FormattedString();
        blindsText.Spans.Add(blindsSpan);
        blindsGrid.Children.Add(new Label { FormattedText = blindsText });
        Place(blindsGrid, 2, 0, 2);

        var minMaxGrid = new Grid
        {
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        var minMaxSpan = new Span
        {
            FontFamily = "RobotoRegular",
            FontAttributes = FontAttributes.None,
            FontSize = App.DefaultFontSize13,
            TextColor = Color.White
        };
        minMaxSpan.SetBinding(Span.TextProperty, new Binding("MinMax", converter: (IValueConverter)FindLobbyResource("BigNumberToKMBConverter")));
        var minMaxText = new FormattedString();
        minMaxText.Spans.Add(minMaxSpan);
        minMaxGrid.Children.Add(new Label { FormattedText = minMaxText });
        Place(minMaxGrid, 3, 0, 2);

        var seatsProgress = new NativeProgressbar();
        seatsProgress.SetBinding(NativeProgressbar.MaxValueProperty, "Maxplayers");
        seatsProgress.SetBinding(NativeProgressbar.ProgressValueProperty, "AvlPlayers");
        // The progress bar and the total-players label below share column 4 across both rows; the
        // label is added later and draws on top of the bar.
        Place(seatsProgress, 4, 0, 2);

        var totalPlayers = new Label();
        // A dynamic resource follows later replacements of the style, and a missing key leaves the
        // label with default styling instead of throwing.
        totalPlayers.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
        var totalPlayersSpan = new Span
        {
            FontFamily = "RobotoRegular",
            FontSize = App.DefaultFontSize12,
            FontAttributes = FontAttributes.Bold
        };
        totalPlayersSpan.SetBinding(Span.TextProperty, "TotalPlayers");
        var totalPlayersText = new FormattedString();
        totalPlayersText.Spans.Add(totalPlayersSpan);
        totalPlayers.FormattedText = totalPlayersText;
        Place(totalPlayers, 4, 0, 2);

        // Bindings without an explicit source resolve against the BindingContext this cell passes
        // down to the grid.
        cell.View = rowGrid;
        return cell;
    }
}
