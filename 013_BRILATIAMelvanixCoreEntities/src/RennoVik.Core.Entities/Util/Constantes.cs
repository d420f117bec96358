/*
 * Holds shared constants: a notification client name and send path, and a country id. Because the
 * path starts with "/", resolving it against a base URI drops any path the base already has.
 */
namespace RennoVik.Core.Entities.Util
{
    public static class Constantes
    {
        public static class Notification
        {
            public static readonly string NotificationClient = "NotificationClient";
            public static class Endpoints
            {
                public static readonly string NotificationSendEndpoint = "/api/notification/send";
            }
        }

        public static class Comun
        {
            public const int PAIS_ARGENTINA_ID = 13;
        }
    }
}
