// Placeholder (compile only): the converters the lobby pages declare, owned by the tournament lobby's issue.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
    }

    public class VIPStarImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
    }

    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
    }

    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return value; }
    }
}
