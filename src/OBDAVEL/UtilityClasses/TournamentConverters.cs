using System;
using System.Globalization;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    /// <summary>
    /// A start time the server gives in UTC ("yyyy-MM-dd HH:mm:ss") in the device's time: the
    /// parameter "Date" or "Time" shows only that part.
    /// </summary>
    public class UTCDateTimeToDeviceDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? Time = ToDeviceTime(value);
            if (Time == null)
                return value;
            switch (parameter as string)
            {
                case "Date":
                    return Time.Value.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
                case "Time":
                    return Time.Value.ToString("HH:mm", CultureInfo.InvariantCulture);
                default:
                    return Time.Value.ToString("dd MMM yyyy HH:mm", CultureInfo.InvariantCulture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static DateTime? ToDeviceTime(object value)
        {
            DateTime Time;
            if (DateTime.TryParseExact(value as string, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out Time))
                return Time;
            return null;
        }
    }

    /// <summary>
    /// The start time of a tournament card, in the device's time: "05 Jan 18:00".
    /// </summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? Time = UTCDateTimeToDeviceDateTimeConverter.ToDeviceTime(value);
            return Time == null ? value : Time.Value.ToString("dd MMM HH:mm", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A start time in the device's time, in the format the parameter gives.
    /// </summary>
    public class DateTimeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? Time = UTCDateTimeToDeviceDateTimeConverter.ToDeviceTime(value);
            return Time == null ? value : Time.Value.ToString((parameter as string) ?? "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shows the rebuy or add-on icon when the tournament allows any.
    /// </summary>
    public class ConvertTourmentRImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The late registration icon of a tournament that allows it.
    /// </summary>
    public class ConvertTourmentLateImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? AnimationCLS.Image_LateReg : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A tournament card's header image from its URL, or the plain header without one.
    /// </summary>
    public class TourneyListHeaderImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Uri Url;
            if (Uri.TryCreate(value as string, UriKind.Absolute, out Url))
                return ImageSource.FromUri(Url);
            return ImageSource.FromFile("TourneyHeader.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The status badge of a tournament: "Late Registration" gives "TourneyStatusLateRegistration.png".
    /// </summary>
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string Status = value as string;
            return string.IsNullOrEmpty(Status) ? null : ImageSource.FromFile("TourneyStatus" + Status.Replace(" ", "") + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A server text in Spanish when that is the language set; its key in the string resources
    /// is the English text.
    /// </summary>
    public class SpanishTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (SettingsImplementationChanges.Lang == "es" && value is string)
                return App.translateExtension.TranslateTextValue((string)value);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A sit and go (IsSTT) starts when it is full, so its start time is not shown.
    /// </summary>
    public class StartTimeVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The level being played is shown in gold, the others in white.
    /// </summary>
    public class ConvertBlindCurrentLevelColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Color.Gold : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
