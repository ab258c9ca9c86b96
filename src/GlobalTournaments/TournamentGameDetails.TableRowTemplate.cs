/*
 * Builds the visual template for one row in a tournament's list of tables: a RippleViewCell that
 * holds a dark two-row, ten-column grid of images and labels. The method keeps no state, so every
 * call returns a new, independent cell tree. Data reaches the row only through bindings:
 * IsPlayerSeated shows or hides a marker, and TableID, Cnt, TTChips and CurrentLevel fill the
 * labels. These binding paths resolve against whatever BindingContext the cell is given, and any
 * item without one of these properties leaves that element at its default.
 */
using System;
using OBDAVEL.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace OBDAVEL.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        internal static object LoadDataTemplate()
        {
            var cell = new RippleViewCell();
            var g = new Grid();
            // Each cell gets its own name scope, so names registered inside one instance of the
            // template do not clash with the same names in other cells.
            NameScope.SetNameScope(cell, new NameScope());

            g.ColumnSpacing = 0;
            g.RowSpacing = 0;
            g.BackgroundColor = Color.FromHex("#101119");
            g.Margin = new Thickness(8, 6);
            g.Padding = new Thickness(0, 0, 0, 0);

            // The star weights add up to 105, and each column gets its weight's share of the width
            // left after the margin. For example, column 1 gets 25/105, about 24%. The 2-star
            // columns at each end hold nothing and act as side gutters.
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            // Two fixed 70-unit rows give a 140-unit row body, plus 6 above and below from the
            // margin. Most elements span both rows. Only the chip icon and chip count sit in row
            // 0, and only the level text sits in row 1.
            g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });

            var tableImage = new Image
            {
                Source = "Tournamenttable",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(tableImage, 0);
            Grid.SetRowSpan(tableImage, 2);
            Grid.SetColumn(tableImage, 1);
            g.Children.Add(tableImage);

            // This shares column 1 with the table image. Because it is added later, it draws on
            // top, pinned to the column's top-right corner at 38x38.
            var seatedImage = new Image
            {
                Source = "RunningTurney",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 38,
                HeightRequest = 38,
            };
            Grid.SetRow(seatedImage, 0);
            Grid.SetRowSpan(seatedImage, 2);
            Grid.SetColumn(seatedImage, 1);
            // IsVisible is a bool property, so IsPlayerSeated must give a boolean for the marker
            // to toggle.
            seatedImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayerSeated");
            g.Children.Add(seatedImage);

            // This is added after both images in column 1, so the table ID is drawn centered over
            // them. The bottom margin of 5 nudges the text slightly upward.
            var tableIdLabel = new Label
            {
                FontSize = App.DefaultFontSize10,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(3, 0, 0, 5)
            };
            Grid.SetRow(tableIdLabel, 0);
            Grid.SetRowSpan(tableIdLabel, 2);
            Grid.SetColumn(tableIdLabel, 1);
            tableIdLabel.SetBinding(Label.TextProperty, "TableID");
            g.Children.Add(tableIdLabel);

            var profileImage = new Image
            {
                Source = "ProfileTourney",
                HeightRequest = 47,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(profileImage, 0);
            Grid.SetRowSpan(profileImage, 2);
            Grid.SetColumn(profileImage, 2);
            g.Children.Add(profileImage);

            // This spans columns 3 and 4, 16 of the 105 star units. Nothing else is placed in
            // column 4.
            var countLabel = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(4, 0, 0, 0),
            };
            Grid.SetRow(countLabel, 0);
            Grid.SetRowSpan(countLabel, 2);
            Grid.SetColumn(countLabel, 3);
            Grid.SetColumnSpan(countLabel, 2);
            countLabel.SetBinding(Label.TextProperty, "Cnt");
            g.Children.Add(countLabel);

            // The top margin of 2 and bottom margin of -2 shift the icon down by 2 within row 0.
            // The chips label uses the same offsets, so the icon and the number stay aligned.
            var chipImage = new Image
            {
                Source = "chip",
                HeightRequest = 55,
                WidthRequest = 55,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 2, 0, -2)
            };
            Grid.SetRow(chipImage, 0);
            Grid.SetColumn(chipImage, 5);
            g.Children.Add(chipImage);

            var chipsLabel = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(4, 2, 0, -2),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(chipsLabel, 0);
            Grid.SetColumn(chipsLabel, 6);
            Grid.SetColumnSpan(chipsLabel, 2);
            chipsLabel.SetBinding(Label.TextProperty, "TTChips");
            g.Children.Add(chipsLabel);

            // The -2/2 margin mirrors the chip row's offset and pulls the two text lines toward
            // each other. Spanning columns 5–7 lets the level text start under the chip icon,
            // since row 1 has no icon.
            var levelLabel = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(4, -2, 0, 2),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(levelLabel, 1);
            Grid.SetColumn(levelLabel, 5);
            Grid.SetColumnSpan(levelLabel, 3);
            levelLabel.SetBinding(Label.TextProperty, "CurrentLevel");
            g.Children.Add(levelLabel);

            // The arrow sits alone in the 5-star column 8, centered over both rows.
            var arrowImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = "IconrightArrow",
                HeightRequest = 60,
                WidthRequest = 40
            };
            Grid.SetRow(arrowImage, 0);
            Grid.SetRowSpan(arrowImage, 2);
            Grid.SetColumn(arrowImage, 8);
            g.Children.Add(arrowImage);

            cell.View = g;

            return cell;
        }
    }
}
