/*
 * Builds, in code, the row shown for one cashier history entry: a one-row, four-column grid whose
 * labels bind to TYPE, Amount, DATE and REFERENCE on the row's binding context, with a thin
 * divider along the bottom. The Amount and DATE bindings get their value converters through
 * FindStaticResource. If neither resource dictionary holds a key, the cast yields null and that
 * binding runs with no converter.
 */
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OBDAVEL.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        private View CreateHistoryItemView()
        {
            // The 60-unit date column is fixed, and the star columns split what is left 20:20:35;
            // with 150 units left, type and amount get 40 each and reference gets 70.
            var grid = new Grid
            {
                Margin = new Thickness(2),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(55, GridUnitType.Star) }
                }
            };

            var typeLabel = new Label
            {
                FontSize = App.DefaultFontSize11,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            typeLabel.SetBinding(Label.TextProperty, "TYPE");
            Grid.SetColumn(typeLabel, 0);
            grid.Children.Add(typeLabel);

            var amountLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize11,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: FindStaticResource("CurrencyConverter") as IValueConverter));
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 1);
            grid.Children.Add(amountLabel);

            var dateLabel = new Label
            {
                FontSize = App.DefaultFontSize10,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The converter runs before StringFormat, so the format applies to the converted
            // value; the escaped colon prints a literal ':' instead of the culture's time
            // separator.
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATE",
                converter: FindStaticResource("utcdateTimeToDateConverter") as IValueConverter,
                stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
            Grid.SetColumn(dateLabel, 2);
            grid.Children.Add(dateLabel);

            var referenceLabel = new Label
            {
                FontSize = App.DefaultFontSize10,
                TextColor = Color.White,
                MaxLines = 3,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            referenceLabel.SetBinding(Label.TextProperty, "REFERENCE");
            Grid.SetColumn(referenceLabel, 3);
            grid.Children.Add(referenceLabel);

            // With no row or column set, the divider sits in cell 0,0, and the span below
            // stretches it across all four columns. End alignment pins it to the bottom edge of
            // the labels' row instead of adding a row.
            var divider = new BoxView
            {
                HeightRequest = 1,
                Opacity = 0.7,
                BackgroundColor = Color.DarkSlateGray,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumnSpan(divider, 4);
            grid.Children.Add(divider);

            return grid;
        }

        private object FindStaticResource(string key)
        {
            // The page's own resources are searched first, so a page-level key hides an
            // application-level key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
