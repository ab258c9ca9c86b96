using System.Net.Http;
using Xamarin.Forms;
using RoundedBoxView.Forms.Plugin.Abstractions;
using OBDAVEL.UtilityClasses;
using OBDAVEL.Models;
using OBDAVEL.Helpers;
using Xamarin.Essentials;
using OBDAVEL.AssetsFiles;
using OBDAVEL.AssetsFiles.Values;
using Plugin.Badge.Abstractions;
using Plugin.Geolocator;
using OBDAVEL.Views.Cashier;
using OBDAVEL.Views.Cashier.CashierChip;
using OBDAVEL.Views.Cashier.CashierTransfer;
using OBDAVEL.Views.Cashier.CashierGuest;
using System.Net.NetworkInformation;
using OBDAVEL.WebServices;
using ScanbotSDK.Xamarin.Forms;

namespace OBDAVEL.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        private DataTemplate CreatePointsTemplate()
        {
            // The factory runs for each cell the list creates, so the converter lookup below
            // repeats per cell.
            return new DataTemplate(() =>
            {
                IValueConverter currencyConverter = FindCurrencyConverter();

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };
                // Star widths are relative. The middle column gets 33.34 so the three total 100,
                // giving each about a third.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.34, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });

                var row = new RowDefinition();
                row.SetValue(BiDi.RowHeightProperty, new GridLength(130));
                grid.RowDefinitions.Add(row);

                grid.Children.Add(CreateValueLabel("Points", currencyConverter, "WithoutSymbol", new Thickness(20, 0, 0, 0), 0));
                // Only the credit column omits the "WithoutSymbol" parameter; the two points
                // columns pass it.
                grid.Children.Add(CreateValueLabel("CreditEarn", currencyConverter, null, new Thickness(10, 0, 0, 0), 1));
                grid.Children.Add(CreateValueLabel("PointsperRewardCredit", currencyConverter, "WithoutSymbol", new Thickness(10, 0, 0, 0), 2));

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Column should be 0 to 2 to match the three-column grid; every label sits in the single
        /// row 0.
        /// </summary>
        private static Label CreateValueLabel(string path, IValueConverter converter, object converterParameter, Thickness margin, int column)
        {
            var label = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, new Binding(path, converter: converter, converterParameter: converterParameter));
            label.SetValue(BiDi.MarginProperty, margin);
            return label;
        }

        private IValueConverter FindCurrencyConverter()
        {
            // A page-level converter takes precedence. Otherwise the application resource is used,
            // and a missing key there fails the lookup.
            if (Resources != null && Resources.TryGetValue("CurrencyConverter", out object converter))
                return (IValueConverter)converter;
            return (IValueConverter)Application.Current.Resources["CurrencyConverter"];
        }
    }
}
