/*
 * Holds the ids of one user's message entry. IsValid requires only a positive MensajeUsuarioId and
 * ignores UsuarioId and MensajeId.
 */
namespace BRILATIA.Melvanix.Core.Entities
{
    public class MensajeQueueItem
    {
        public long MensajeUsuarioId { get; set; }
        public int UsuarioId { get; set; }
        public long MensajeId { get; set; }
        public bool IsValid => MensajeUsuarioId > 0;
    }
}
