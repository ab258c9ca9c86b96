/*
 * Builds the row template for the unpaid bonus list. Each row is a one-row, six-column grid of
 * white, centered labels bound to the row item's fields, and the three money fields use a number
 * format. CreateUnpaidBonusItemTemplate lays out the grid, and CreateUnpaidBonusLabel creates each
 * cell label and places it in its column.
 */
using Xamarin.Forms;

namespace OBDAVEL.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Row template of the unpaid bonus list: title, type, amount,
        /// cleared, balance and status in six fixed-width columns.
        /// </summary>
        private DataTemplate CreateUnpaidBonusItemTemplate()
        {
            // The factory runs for each row the list creates, so every row gets its own grid and
            // labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    Padding = new Thickness(0d),
                };

                // Each width string is parsed by GridLengthTypeConverter, so "290" becomes an
                // absolute length of 290. This order must match the column indexes used below,
                // which puts the 350 width on the type column.
                foreach (var width in new[] { "290", "350", "290", "290", "290", "290" })
                {
                    var column = new ColumnDefinition();
                    column.SetValue(BiDi.ColumnWidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString(width));
                    grid.ColumnDefinitions.Add(column);
                }

                var row = new RowDefinition();
                // The single row is fixed at 140; every label is placed in this row 0.
                row.SetValue(BiDi.RowHeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("140"));
                grid.RowDefinitions.Add(row);

                grid.Children.Add(CreateUnpaidBonusLabel(0, "BonusTitle", null));

                // Word wrap with centered text lets a long type wrap inside its column.
                var typeLabel = CreateUnpaidBonusLabel(1, "BonusType", null);
                typeLabel.HorizontalTextAlignment = TextAlignment.Center;
                typeLabel.VerticalTextAlignment = TextAlignment.Center;
                typeLabel.LineBreakMode = LineBreakMode.WordWrap;
                grid.Children.Add(typeLabel);

                // "{0:n0}" shows the number with group separators and no decimals, so 12500 is
                // displayed as "12,500" in en-US.
                grid.Children.Add(CreateUnpaidBonusLabel(2, "BonusAmount", "{0:n0}"));
                grid.Children.Add(CreateUnpaidBonusLabel(3, "AmountCleared", "{0:n0}"));
                grid.Children.Add(CreateUnpaidBonusLabel(4, "BalanceAmount", "{0:n0}"));
                grid.Children.Add(CreateUnpaidBonusLabel(5, "Status", null));

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// One centered white cell of the unpaid bonus row, bound to <paramref name="path"/>.
        /// </summary>
        private static Label CreateUnpaidBonusLabel(int column, string path, string stringFormat)
        {
            var label = new Label
            {
                FontSize = App.DefaultFontSize13,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            // The path is resolved against the row's item; a null format shows the value's plain
            // text.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));

            return label;
        }
    }
}
