using BRILATIA.Framework.Azure.NotificationHub.Models;

namespace RennoVik.Core.Entities.Notification
{
    public class NotificationRequestExtended : NotificationRequest
    {
        /// <summary>
        /// A string here, unlike the int user ids elsewhere.
        /// </summary>
        public string UserId { get; set; }
    }
}
