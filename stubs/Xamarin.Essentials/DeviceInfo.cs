// Stand-in for Xamarin.Essentials DeviceInfo and DevicePlatform: the phone here is an Android 12 device.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => _name ?? string.Empty;
        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>
    /// Every value is fixed here, while Xamarin.Essentials reads them from the device the app is
    /// running on.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static Version Version { get; } = new Version(12, 0);
        public static string VersionString => "12";
    }
}
