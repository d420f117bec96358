/*
 * Pairs a user id with a message id.
 */
namespace RennoVik.Core.Entities.Notification
{
    public class MessagePopped
    {
        public int UsuarioId { get; set; }
        public int MensajeId { get; set; }

    }
}
