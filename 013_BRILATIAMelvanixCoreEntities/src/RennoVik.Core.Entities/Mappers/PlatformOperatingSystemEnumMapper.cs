/*
 * Picks the app platform value for an operating system: WEB, ANDROID and IOS map to APP_WEB,
 * APP_ANDROID and APP_IOS.
 */
using RennoVik.Core.Entities.Enums;
using System;

namespace RennoVik.Core.Entities.Mappers
{
    public static class PlatformOperatingSystemEnumMapper
    {

        public static PlatformOperatingSystemEnum Parse(PlatformEnum platformEnum, OperatingSystemEnum operatingSystemEnum)
        {

            switch (operatingSystemEnum)
            {

                case OperatingSystemEnum.WEB:
                    return PlatformOperatingSystemEnum.APP_WEB;

                case OperatingSystemEnum.ANDROID:
                    return PlatformOperatingSystemEnum.APP_ANDROID;

                case OperatingSystemEnum.IOS:
                    return PlatformOperatingSystemEnum.APP_IOS;

                // Any other value, including one cast from an unnamed number, throws
                // ArgumentException.
                default:
                    throw new ArgumentException("OperatingSystemEnum is invalid");

            }

        }

    }
}
