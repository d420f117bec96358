/*
 * Turns a nullable PlatformEnum into its text constant. Null gives String.Empty and APP gives
 * "APP". WEB and any other value, including an undefined cast, give "WEB", so only null yields an
 * empty result.
 */
using RennoVik.Core.Entities.Enums;
using System;

namespace RennoVik.Core.Entities.Notification.Enums
{
    public static class PlatformTypeDetailEnum
    {
        public const string WEB = "WEB";
        public const string APP = "APP";

        public static string DescriptionPlatformTypeGet(PlatformEnum? platform)
        {
            if (platform == null)
            {
                return String.Empty;
            }

            switch (platform)
            {
                case PlatformEnum.WEB:
                    return WEB;
                case PlatformEnum.APP:
                    return APP;
                default:
                    return WEB;
            }
        }
    }
}
