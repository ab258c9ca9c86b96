/*
 * Turns a bound amount into its short K/M/B text, one way only: any value whose text parses as a
 * number under the invariant culture (thousands separators and currency signs allowed) goes
 * through ModCommon.ToKMB, and anything else, null included, is shown unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// Shows an amount in its short form (K, M, B).
    /// </summary>
    public class DSFValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double Amount;
            if (value != null && double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out Amount))
                return ModCommon.ToKMB(Amount);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
