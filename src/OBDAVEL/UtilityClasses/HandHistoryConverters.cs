using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// A card number as the deck's card image.
    /// </summary>
    public class CardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int CardNo;
            return int.TryParse(System.Convert.ToString(value), out CardNo) && CardNo > 0 ? ModCommon.GetDeckCard(CardNo) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The card at the place the parameter names, of a round's cards ("12,25,38"); nothing when the
    /// round holds a hand's strength instead of cards.
    /// </summary>
    public class HandHistoryFaceCards : IValueConverter
    {
        public static string[] Cards(object value)
        {
            string[] List = System.Convert.ToString(value).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int CardNo;
            return List.All(c => int.TryParse(c.Trim(), out CardNo)) ? List : new string[0];
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] List = Cards(value);
            int Index = System.Convert.ToInt32(parameter);
            return Index < List.Length ? ModCommon.GetDeckCard(System.Convert.ToInt32(List[Index].Trim())) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The winner's cards of a hand in the hand replayer's list.
    /// </summary>
    public class HandVisualizerWinCards : HandHistoryFaceCards
    {
    }

    /// <summary>
    /// Whether the winner's cards reach the place the parameter names.
    /// </summary>
    public class HandVisualizerWinCardsVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(parameter) < HandHistoryFaceCards.Cards(value).Length;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Whether a round's values are a hand's strength ("Two Pair") rather than cards.
    /// </summary>
    public class HandHistoryHandStrength : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(System.Convert.ToString(value)) && HandHistoryFaceCards.Cards(value).Length == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Hides a round's parts for the round the parameter names (the pre-flop, "0").
    /// </summary>
    public class HandHistoryHidePreflop : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value) != System.Convert.ToString(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A round's number (0 pre-flop to 4 showdown) as its name.
    /// </summary>
    public class HandHistoryGameStatus : IValueConverter
    {
        private static readonly string[] Names = { "lblHHPreFlop", "lblHHFlop", "lblHHTurn", "lblHHRiver", "lblHHShowdown" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int Status;
            return int.TryParse(System.Convert.ToString(value), out Status) && Status >= 0 && Status < Names.Length
                ? App.translateExtension.TranslateTextValue(Names[Status]) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The start of a hand as day and time.
    /// </summary>
    public class HandHistoryStartDate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime Start;
            return DateTime.TryParse(System.Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out Start)
                ? Start.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The dealer and blind marks of a player's seat.
    /// </summary>
    public class HandHistoryPlayerPosition : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string Position = System.Convert.ToString(value);
            return Position == "D" || Position == "SB" || Position == "BB" ? "HHPosition" + Position + ".png" : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A player's action (FOLD, CALL, RAISE, WIN ...) as its image.
    /// </summary>
    public class HandHistoryPlayerAction : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(System.Convert.ToString(value)) ? null : "HHAction" + value + ".png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The winner's row in gold, the others in white.
    /// </summary>
    public class HandHistoryWinnerText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value) == "WIN" ? Color.FromHex("#F0F01E") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// How far the player's card at the place the parameter names (1 to 7) moves right, so the
    /// cards of the game (2 for hold'em up to 7 for Omaha 7) fan out over the same width.
    /// </summary>
    public class HandHistoryCardPOSX : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int GameID = System.Convert.ToInt32(value);
            int HandCards = GameID == 25 || GameID == 26 ? 7 : GameID == 23 || GameID == 24 ? 6 : GameID == 18 || GameID == 19 ? 5
                : GameID == 2 || GameID == 3 || GameID == 10 || GameID == 11 || GameID == 14 ? 4 : 2;
            return (System.Convert.ToInt32(parameter) - 1) * 180d / HandCards;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
