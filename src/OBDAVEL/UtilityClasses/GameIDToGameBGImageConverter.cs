using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The background of a game's table card (GameID as in ModCommon.GetGameList).
    /// </summary>
    public class GameIDToGameBGImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "TableBG_" + GameIDToGameTypeIconConverter.GameName(value as string) + ".png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
