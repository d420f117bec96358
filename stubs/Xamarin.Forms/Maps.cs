// Stands in for Xamarin.Forms.Maps (no rendering): Map keeps its visible region and pins; MoveToRegion sets
// VisibleRegion at once (raising PropertyChanged as the platform map does when it settles).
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
        public static Distance FromMeters(double meters) => new Distance(meters);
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
        public Distance Radius
        {
            get
            {
                double lat = LatitudeDegrees / 360 * EarthCircumferenceKm / 2;
                double lon = LongitudeDegrees / 360 * EarthCircumferenceKm * Math.Cos(Center.Latitude * Math.PI / 180) / 2;
                return Distance.FromKilometers(Math.Min(lat, lon));
            }
        }
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double lat = 2 * radius.Kilometers / EarthCircumferenceKm * 360;
            double lon = 2 * radius.Kilometers / (EarthCircumferenceKm * Math.Cos(center.Latitude * Math.PI / 180)) * 360;
            return new MapSpan(center, lat, lon);
        }
        public MapSpan WithZoom(double zoomFactor) => new MapSpan(Center, Math.Min(LatitudeDegrees / zoomFactor, 90), LongitudeDegrees / zoomFactor);
    }

    public enum MapType { Street, Satellite, Hybrid }
    public enum PinType { Generic, Place, SavedPin, SearchResult }

    public class PinClickedEventArgs : EventArgs { public bool HideInfoWindow { get; set; } }

    public class Pin : Element
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), default(string));
        public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin), default(string));
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public string Address { get => (string)GetValue(AddressProperty); set => SetValue(AddressProperty, value); }
        public Position Position { get => (Position)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public PinType Type { get => (PinType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public event EventHandler<PinClickedEventArgs> MarkerClicked;
        public bool SendMarkerClick() { var e = new PinClickedEventArgs(); MarkerClicked?.Invoke(this, e); return e.HideInfoWindow; }
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position position) { Position = position; }
        public Position Position { get; }
    }

    [ContentProperty(nameof(Pins))]
    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);
        public static readonly BindableProperty HasScrollEnabledProperty = BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);
        public static readonly BindableProperty HasZoomEnabledProperty = BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);
        public static readonly BindableProperty TrafficEnabledProperty = BindableProperty.Create(nameof(TrafficEnabled), typeof(bool), typeof(Map), false);
        public static readonly BindableProperty MoveToLastRegionOnLayoutChangeProperty = BindableProperty.Create(nameof(MoveToLastRegionOnLayoutChange), typeof(bool), typeof(Map), true);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(Map), null);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map), null);

        MapSpan _visibleRegion;

        public Map() { Pins = new ElementCollection<Pin>(this); }
        public Map(MapSpan region) : this() { LastMoveToRegion = region; }

        public IList<Pin> Pins { get; }
        public MapType MapType { get => (MapType)GetValue(MapTypeProperty); set => SetValue(MapTypeProperty, value); }
        public bool IsShowingUser { get => (bool)GetValue(IsShowingUserProperty); set => SetValue(IsShowingUserProperty, value); }
        public bool HasScrollEnabled { get => (bool)GetValue(HasScrollEnabledProperty); set => SetValue(HasScrollEnabledProperty, value); }
        public bool HasZoomEnabled { get => (bool)GetValue(HasZoomEnabledProperty); set => SetValue(HasZoomEnabledProperty, value); }
        public bool TrafficEnabled { get => (bool)GetValue(TrafficEnabledProperty); set => SetValue(TrafficEnabledProperty, value); }
        public bool MoveToLastRegionOnLayoutChange { get => (bool)GetValue(MoveToLastRegionOnLayoutChangeProperty); set => SetValue(MoveToLastRegionOnLayoutChangeProperty, value); }
        public System.Collections.IEnumerable ItemsSource { get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public MapSpan LastMoveToRegion { get; private set; }

        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            internal set { if (ReferenceEquals(_visibleRegion, value)) return; OnPropertyChanging(); _visibleRegion = value; OnPropertyChanged(); }
        }

        public event EventHandler<MapClickedEventArgs> MapClicked;

        public void MoveToRegion(MapSpan mapSpan)
        {
            LastMoveToRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            VisibleRegion = mapSpan;
        }

        /// <summary>The user pans the map to <paramref name="region"/>, or taps it.</summary>
        public void SetVisibleRegion(MapSpan region) => VisibleRegion = region;
        public void SendMapClicked(Position position) => MapClicked?.Invoke(this, new MapClickedEventArgs(position));
    }
}

namespace Xamarin.Forms.Shapes
{
    /// <summary>Stands in for Xamarin.Forms.Shapes (imported by the app, nothing of it used): a shape draws nothing here.</summary>
    public abstract class Shape : View { }
}
