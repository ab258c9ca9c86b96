/*
 * Builds, in code, the list cell for one entry of a hand history. The cell is a ten-column grid
 * holding a background image, seven bound hand-card images stacked in the same columns, five bound
 * open-card images in their own columns, and text labels. CreateHandHistoryCell assembles the grid
 * and wraps it in a NativeViewCell. The two card helpers set each card's size, grid placement and
 * bindings, and FindResource supplies the value converters those bindings use. Every binding is by
 * path, so the shown values come from the cell's binding context.
 */
using Rg.Plugins.Popup.Pages;
using System;
using OBDAVEL.NativeControls;

using Xamarin.Forms;

namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// Looks in the page's own resources first and uses the application-wide dictionary only
        /// when the page has no such key. The result is cast to a converter by its callers without
        /// a null check.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// All seven hand cards share row 0 and columns 1–2 and are aligned to the start. They are
        /// told apart only by the horizontal shift set below. The card path is bound to Source
        /// directly, with no converter.
        /// </summary>
        private Image CreateHandCard(string cardPath, string position)
        {
            var card = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 143d,
                WidthRequest = 102d
            };
            Grid.SetRow(card, 0);
            Grid.SetColumn(card, 1);
            Grid.SetColumnSpan(card, 2);
            card.SetBinding(Image.SourceProperty, cardPath);
            // The shift is computed by the HHCardPOSX converter from the HHCurentHandGameID value,
            // with this card's position string as the parameter. As a result, each card's offset
            // depends on both its slot and the current hand.
            card.SetBinding(VisualElement.TranslationXProperty,
                new Binding("HHCurentHandGameID", converter: (IValueConverter)FindResource("HHCardPOSX"), converterParameter: position));
            return card;
        }

        /// <summary>
        /// Open cards each get their own column and are centred in it. Their Source goes through
        /// cardConverter rather than being bound raw.
        /// </summary>
        private Image CreateOpenCard(string cardPath, int column)
        {
            var card = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 143d,
                WidthRequest = 102d
            };
            Grid.SetRow(card, 0);
            Grid.SetColumn(card, column);
            card.SetBinding(Image.SourceProperty,
                new Binding(cardPath, converter: (IValueConverter)FindResource("cardConverter")));
            return card;
        }

        /// <summary>
        /// Returns the finished NativeViewCell, typed as object.
        /// </summary>
        private object CreateHandHistoryCell()
        {
            var clubGrid = new Grid
            {
                StyleId = "ClubGrid",
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                Padding = new Thickness(0d)
            };
            // The star weights add up to 100 (2 + 2×18.2 + 4 + 5×11.12 + 2), so each weight is a
            // percentage of the width. Columns 1–2 take 36.4% for the hand cards, column 3 is a 4%
            // gap, columns 4–8 take 11.12% each for the open cards, and the outer columns are 2%
            // margins.
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.2, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.2, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
            clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            // All content sits in the fixed 300-unit row 0. Nothing is placed in row 1, so it only
            // adds 12 units of space below.
            clubGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(300) });
            clubGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });

            var background = new Image
            {
                Aspect = Aspect.Fill,
                Source = "HandCardsBG",
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(background, 0);
            Grid.SetColumn(background, 0);
            // A span of 10 covers every column, so the background fills the whole row.
            Grid.SetColumnSpan(background, 10);
            clubGrid.Children.Add(background);

            // Later children are drawn above earlier ones, so this order (1, 4, 2, 3, 5, 6, 7)
            // decides which card covers another where their offsets overlap.
            clubGrid.Children.Add(CreateHandCard("MyCard1", "1"));
            clubGrid.Children.Add(CreateHandCard("MyCard4", "4"));
            clubGrid.Children.Add(CreateHandCard("MyCard2", "2"));
            clubGrid.Children.Add(CreateHandCard("MyCard3", "3"));
            clubGrid.Children.Add(CreateHandCard("MyCard5", "5"));
            clubGrid.Children.Add(CreateHandCard("MyCard6", "6"));
            clubGrid.Children.Add(CreateHandCard("MyCard7", "7"));

            clubGrid.Children.Add(CreateOpenCard("OpenCard1", 4));
            clubGrid.Children.Add(CreateOpenCard("OpenCard2", 5));
            clubGrid.Children.Add(CreateOpenCard("OpenCard3", 6));
            clubGrid.Children.Add(CreateOpenCard("OpenCard4", 7));
            clubGrid.Children.Add(CreateOpenCard("OpenCard5", 8));

            // The labels are added after the cards so they draw on top of them.
            var handNumberLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10d, 5d, 0d, 0d)
            };
            Grid.SetRow(handNumberLabel, 0);
            Grid.SetColumn(handNumberLabel, 0);
            Grid.SetColumnSpan(handNumberLabel, 10);
            // For example, a HandNumber of 42 is shown as "Hands ID: 42".
            handNumberLabel.SetBinding(Label.TextProperty, new Binding("HandNumber", stringFormat: "Hands ID: {0}"));
            clubGrid.Children.Add(handNumberLabel);

            var playerNameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10d, 0d, 0d, 6d)
            };
            Grid.SetRow(playerNameLabel, 0);
            Grid.SetColumn(playerNameLabel, 0);
            // A span of 6 limits the name to columns 0–5, about 64.64% of the width, so it stays
            // left of the last three open cards.
            Grid.SetColumnSpan(playerNameLabel, 6);
            playerNameLabel.SetBinding(Label.TextProperty, "PlayerName");
            clubGrid.Children.Add(playerNameLabel);

            // Sits at the bottom centre across the full width, starting with empty text and no
            // binding.
            var centerLabel = new Label
            {
                Text = "",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 0d, 0d, 5d)
            };
            Grid.SetRow(centerLabel, 0);
            Grid.SetColumn(centerLabel, 0);
            Grid.SetColumnSpan(centerLabel, 10);
            clubGrid.Children.Add(centerLabel);

            // Mirrors the centre label but is anchored bottom-right, with a 10-unit right margin
            // and a reddish text colour.
            var rightLabel = new Label
            {
                Text = "",
                TextColor = Color.FromHex("#F56360"),
                FontSize = App.DefaultFontSize8,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0d, 0d, 10d, 5d)
            };
            Grid.SetRow(rightLabel, 0);
            Grid.SetColumn(rightLabel, 0);
            Grid.SetColumnSpan(rightLabel, 10);
            clubGrid.Children.Add(rightLabel);

            // The grid becomes the View of the native cell that the list displays.
            return new NativeViewCell { View = clubGrid };
        }
    }
}
