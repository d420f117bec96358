/*
 * Notification payload made of an integer id and the message text.
 */
namespace RennoVik.Core.Entities.Hub
{
    public class NotificationMessage
    {
        public int Id { get; set; }
        public string Mensaje { get; set; }

        public NotificationMessage() { }
    }
}
