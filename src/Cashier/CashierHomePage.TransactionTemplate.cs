/*
 * Builds the per-item cell for a transaction list: one fixed-height grid row where a date sits
 * over a background image, followed by amount, type and reference labels, each bound by property
 * name to the item's binding context. Date and amount text pass through converters that
 * FindConverter looks up by resource key, first on the page and then on the application.
 */
using Xamarin.Forms;

namespace OBDAVEL.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {


        #region TEMPLATES

        /// <summary>
        /// Each call returns a new ViewCell with its own grid and labels, so it can serve as a
        /// factory for a DataTemplate.
        /// </summary>
        private ViewCell LoadTransactionTemplate()
        {
            Grid grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            // Star widths total 100 (1+20+32+15+31+1), so each number is that column's percentage
            // of the row; columns 0 and 5 are 1% gutters that stay empty.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Every cell has the same 175-unit height, whatever its text.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(175) });

            Image dateBackground = new Image
            {
                Source = "date_bg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 500,
                HeightRequest = 90
            };
            Grid.SetRow(dateBackground, 0);
            Grid.SetColumn(dateBackground, 1);
            // The image and the date label share column 1; the label is added later, so it draws
            // on top of the image.
            grid.Children.Add(dateBackground);

            Label dateLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // If the key is not found, FindConverter returns null and the binding shows the DATE
            // value without conversion.
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: FindConverter("dateTimeToDateConverter")));
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 1);
            grid.Children.Add(dateLabel);

            Label amountLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: FindConverter("CurrencyConverter")));
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 2);
            grid.Children.Add(amountLabel);

            Label typeLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
            Grid.SetRow(typeLabel, 0);
            Grid.SetColumn(typeLabel, 3);
            grid.Children.Add(typeLabel);

            Label referenceLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
            Grid.SetRow(referenceLabel, 0);
            Grid.SetColumn(referenceLabel, 4);
            grid.Children.Add(referenceLabel);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Page resources win over application resources; a null result leaves a binding
        /// unconverted rather than failing.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                // If the key exists here but holds something other than an IValueConverter, the
                // result is null and application resources are not searched.
                return value as IValueConverter;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            return null;
        }

        #endregion
    }
}
