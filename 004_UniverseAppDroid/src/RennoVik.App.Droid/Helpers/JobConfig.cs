/*
 * Constants for the notification request job: a fixed job id, a repeat period in milliseconds, and
 * two string keys.
 */
namespace RennoVik.App.Droid.Helpers
{
    public static class JobConfig
    {
#pragma warning disable CA1707 // Identifiers should not contain underscores
        public const int NotificationRequestJobId = 110;
        /// <summary>
        /// 15 * 60 * 1000 evaluates to 900000, so the period is in milliseconds.
        /// </summary>
        public const long NotificationRequestJobPeriodicity = 15 * 60 * 1000; // 15 minutes
        public const string JobCompleteAction = "JobCompleteAction";
        public const string UpdatedNotificationCount = "UpdatedNotificationCount";
#pragma warning restore CA1707 // Identifiers should not contain underscores
    }
}
