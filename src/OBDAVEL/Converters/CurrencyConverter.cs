using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// Shows an amount with thousands separators and at most two decimals, followed by the
    /// currency symbol unless the parameter is "WithoutSymbol". A value that is no number is
    /// shown as it is.
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double Amount;
            if (value == null || !double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out Amount))
                return value;
            string Text = Amount.ToString("#,0.##", culture ?? CultureInfo.InvariantCulture);
            if ((parameter as string) == "WithoutSymbol" || string.IsNullOrEmpty(App.CurrencySymbol))
                return Text;
            return Text + " " + App.CurrencySymbol;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
