/*
 * Two one-way display converters for report rows: one reformats a date string as day/month/year,
 * the other colours a chip result by its sign.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// A report's date and time; with the parameter "Date", the day alone.
    /// </summary>
    public class ReportDateAndTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime Date;
            // Convert.ToString turns null into an empty string, which fails the parse, so null or
            // unparsable text is returned as it came.
            if (!DateTime.TryParse(System.Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out Date))
                return value;
            // Only the exact parameter "Date" drops the time; any other parameter, or none, adds
            // hours and minutes in 24-hour form.
            return Date.ToString(System.Convert.ToString(parameter) == "Date" ? "dd/MM/yyyy" : "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Chips won in green, chips lost in red, even in white.
    /// </summary>
    public class ReportChipsColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null converts to 0 and so shows white; text that is not a number throws a
            // FormatException here.
            double Chips = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return Chips > 0 ? Color.FromHex("#37c766") : Chips < 0 ? Color.FromHex("#f3595b") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
