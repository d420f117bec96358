/*
 * String constants naming client platforms; being const, they compile into calling code.
 */
namespace BRILATIA.Framework.Social.Enums
{
    public static class PlatformEnum
    {
        public const string Android = "Android";
        public const string iOS = "iOS";
        public const string AppWeb = "app-web";
    }
}
