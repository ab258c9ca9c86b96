using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// The icon of a game (GameID as in ModCommon.GetGameList); the parameter "GV" asks for the
    /// grid card's larger icon. An unknown game gets the Texas icon.
    /// </summary>
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "GameIcon_" + GameName(value as string) + ((parameter as string) == "GV" ? "_GV" : "") + ".png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A run-it-twice game shares the icon of its game.
        /// </summary>
        public static string GameName(string GameID)
        {
            switch (GameID)
            {
                case "2": case "14": return "PLO";
                case "3": return "HILO";
                case "18": case "19": return "5Card";
                case "23": case "24": return "6Card";
                case "25": case "26": return "7Card";
                default: return "Texas";
            }
        }
    }
}
