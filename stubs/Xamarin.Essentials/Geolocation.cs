// Stand-in for Xamarin.Essentials Geolocation: it answers with the location a test set (null if none).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
    }

    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>Where the phone is: set by a test.</summary>
        public static Location CurrentLocation { get; set; }

        public static Task<Location> GetLocationAsync() => Task.FromResult(CurrentLocation);

        /// <summary>
        /// The request is ignored, so every accuracy gives the location a test set.
        /// Xamarin.Essentials passes the desired accuracy to the device when it asks for a fix.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(CurrentLocation);

        /// <summary>
        /// This gives the same location as a fresh request. Xamarin.Essentials returns the
        /// platform's cached fix, which can be older or null.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(CurrentLocation);
    }
}
