// Stand-in for Xamarin.Essentials DeviceDisplay: a 1080 x 2340 pixel phone screen at density 2.75.
namespace Xamarin.Essentials
{
    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// The display is fixed here, while Xamarin.Essentials reads the device's real screen.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75);
    }
}
