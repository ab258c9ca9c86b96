using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// An amount as text in App.CustCultureInfo with group separators ("2,500", "12.50"), followed
    /// by App.CurrencySymbol unless the parameter is "WithoutSymbol". Text that is no number is
    /// shown as it is.
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";
            double Amount;
            if (!double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out Amount))
                return value.ToString();
            string Text = Amount.ToString(Amount % 1 == 0 ? "N0" : "N2", App.CustCultureInfo);
            return (parameter as string) == "WithoutSymbol" ? Text : Text + App.CurrencySymbol;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
