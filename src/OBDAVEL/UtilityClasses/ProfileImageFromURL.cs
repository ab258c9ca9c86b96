using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// A player's picture: an uploaded one by its web address, a default avatar by its image name.
    /// </summary>
    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string Picture = value as string;
            if (string.IsNullOrEmpty(Picture))
                return value;
            return Picture.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? ImageSource.FromUri(new Uri(Picture)) : ImageSource.FromFile(Picture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
