// Stand-in for Xamarin.Essentials (device part): Geolocation, the device's position. The device's
// position is the environment variable OBDAVEL_GPS, "latitude,longitude" (default "0,0").
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        /// <summary>
        /// Only Best exists here; Xamarin.Essentials also defines Default, Lowest, Low, Medium and
        /// High.
        /// </summary>
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationAccuracy DesiredAccuracy { get; }
        public TimeSpan Timeout { get; }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }
    }

    public class Location
    {
        public double Latitude { get; }
        public double Longitude { get; }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            // The request's accuracy and timeout are ignored here, unlike Xamarin.Essentials,
            // which uses both when asking the device.
            string gps = Environment.GetEnvironmentVariable("OBDAVEL_GPS");
            if (string.IsNullOrEmpty(gps))
                gps = "0,0";
            string[] parts = gps.Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
                throw new FormatException("OBDAVEL_GPS must be \"latitude,longitude\", not '" + gps + "'.");
            return Task.FromResult(new Location(latitude, longitude));
        }
    }
}
