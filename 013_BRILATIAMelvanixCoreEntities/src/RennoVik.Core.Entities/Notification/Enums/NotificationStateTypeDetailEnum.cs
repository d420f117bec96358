/*
 * Translates a notification state key ("pending", "released" or "expired") into display data: an
 * icon name, a colour class, or the key itself. All three lookups use the same case labels, so
 * adding a state means adding constants and a case to each method.
 */
namespace RennoVik.Core.Entities.Notification.Enums
{
    public static class NotificationStateTypeDetailEnum
    {
        public const string ICON_NOTI_PENDING = "edit";
        public const string ICON_NOTI_RELEASED = "rocket";
        public const string ICON_NOTI_EXPIRED = "close-circle";
        
        public const string DESCRIPTION_NOTI_PENDING = "pending";
        public const string DESCRIPTION_NOTI_RELEASED = "released";
        public const string DESCRIPTION_NOTI_EXPIRED = "expired";

        public const string ICON_COLOR_PENDING = "gray-inverse";
        public const string ICON_COLOR_RELEASED = "blue-inverse";
        public const string ICON_COLOR_EXPIRED = "red-inverse";

        /// <summary>
        /// For example "released" gives "rocket". Null, any other key, or a different casing such
        /// as "Pending" gives string.Empty.
        /// </summary>
        public static string DescriptionIconNotificationGet(string keyState)
        {
            if (keyState == null)
            {
                return string.Empty;
            }

            switch (keyState)
            {
                case DESCRIPTION_NOTI_PENDING:
                    return ICON_NOTI_PENDING;
                case DESCRIPTION_NOTI_RELEASED:
                    return ICON_NOTI_RELEASED;
                case DESCRIPTION_NOTI_EXPIRED:
                    return ICON_NOTI_EXPIRED;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the key only when it is one of the three known states and string.Empty
        /// otherwise, so it filters its input rather than translating it.
        /// </summary>
        public static string DescriptionNotificationStateTypeGet(string keyState)
        {
            if (keyState == null)
            {
                return string.Empty;
            }

            switch (keyState)
            {
                case DESCRIPTION_NOTI_PENDING:
                    return DESCRIPTION_NOTI_PENDING;
                case DESCRIPTION_NOTI_RELEASED:
                    return DESCRIPTION_NOTI_RELEASED;
                case DESCRIPTION_NOTI_EXPIRED:
                    return DESCRIPTION_NOTI_EXPIRED;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same keys as the icon lookup: "expired" gives "red-inverse", and null or
        /// unknown keys give string.Empty.
        /// </summary>
        public static string ColorIconNotificationGet(string keyState)
        {
            if (keyState == null)
            {
                return string.Empty;
            }

            switch (keyState)
            {
                case DESCRIPTION_NOTI_PENDING:
                    return ICON_COLOR_PENDING;
                case DESCRIPTION_NOTI_RELEASED:
                    return ICON_COLOR_RELEASED;
                case DESCRIPTION_NOTI_EXPIRED:
                    return ICON_COLOR_EXPIRED;
                default:
                    return string.Empty;
            }
        }
    }
}
