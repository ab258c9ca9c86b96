using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// Shows an amount, or each amount of a "small/big" pair, in its short form (K, M, B):
    /// 2500 gives "2.5K", "1000/2000" gives "1K/2K"; other text passes unchanged.
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;
            return string.Join("/", value.ToString().Split('/').Select(Part =>
                double.TryParse(Part, NumberStyles.Any, CultureInfo.InvariantCulture, out double Amount) ? ModCommon.ToKMB(Amount) : Part));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
