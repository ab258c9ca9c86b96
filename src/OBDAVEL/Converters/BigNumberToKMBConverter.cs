using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// Shows an amount, or each amount of "small/big" blinds, in its short form (K, M, B).
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;
            return string.Join("/", System.Convert.ToString(value, CultureInfo.InvariantCulture).Split('/').Select(Part =>
            {
                double Amount;
                return double.TryParse(Part, NumberStyles.Any, CultureInfo.InvariantCulture, out Amount) ? ModCommon.ToKMB(Amount) : Part;
            }));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
