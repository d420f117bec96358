// Stands in for Xamarin.Forms.Maps (no rendering): Map keeps its visible region; MoveToRegion sets
// VisibleRegion once the calling step has ended, on the main thread (raising PropertyChanged as the platform map
// does when it settles).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public readonly struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }
        public double Latitude { get; }
        public double Longitude { get; }
        public bool Equals(Position o) => Latitude == o.Latitude && Longitude == o.Longitude;
        public override bool Equals(object obj) => obj is Position p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
        public static bool operator ==(Position a, Position b) => a.Equals(b);
        public static bool operator !=(Position a, Position b) => !a.Equals(b);
    }

    public readonly struct Distance
    {
        const double MetersPerMile = 1609.344;
        const double MetersPerKilometer = 1000.0;
        public Distance(double meters) { Meters = meters; }
        public double Meters { get; }
        public double Miles => Meters / MetersPerMile;
        public double Kilometers => Meters / MetersPerKilometer;
        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * MetersPerKilometer);
    }

    public sealed class MapSpan
    {
        const double EarthCircumferenceKm = 40075.017;
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        { Center = center; LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 8.99e-9), 90.0); LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 8.99e-9), 180.0); }
        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double lat = 2 * radius.Kilometers / EarthCircumferenceKm * 360;
            double lon = 2 * radius.Kilometers / (EarthCircumferenceKm * Math.Cos(center.Latitude * Math.PI / 180)) * 360;
            return new MapSpan(center, lat, lon);
        }
    }

    public class Map : View
    {
        MapSpan _visibleRegion;

        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            internal set { if (ReferenceEquals(_visibleRegion, value)) return; OnPropertyChanging(); _visibleRegion = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// In Xamarin.Forms this only records the request and passes it to the platform renderer,
        /// which later reports the region the map settled on. Here VisibleRegion is assigned
        /// directly: the assignment is posted to the current SynchronizationContext, or run on a
        /// thread-pool task when there is none.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            if (mapSpan == null) throw new ArgumentNullException(nameof(mapSpan));
            var main = System.Threading.SynchronizationContext.Current;
            if (main != null) main.Post(_ => VisibleRegion = mapSpan, null);
            else System.Threading.Tasks.Task.Run(() => VisibleRegion = mapSpan);
        }

        /// <summary>The user pans the map to <paramref name="region"/>.</summary>
        public void SetVisibleRegion(MapSpan region) => VisibleRegion = region;
    }
}

namespace Xamarin.Forms.Shapes
{
    /// <summary>Stands in for Xamarin.Forms.Shapes (imported by the app, nothing of it used): a shape draws nothing here.</summary>
    public abstract class Shape : View { }
}
