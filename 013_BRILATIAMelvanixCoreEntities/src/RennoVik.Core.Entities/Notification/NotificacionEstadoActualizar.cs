using System.Collections.Generic;

namespace RennoVik.Core.Entities.Notification
{
    public class NotificacionEstadoActualizar
    {
        public int EntidadId { get; set; }
        public List<int?> MensajeIds { get; set; }
        /// <summary>
        /// Each flag is nullable, so a request may carry any subset of them.
        /// </summary>
        public bool? Notificado { get; set; }
        public bool? Leido { get; set; }
        public bool? Despachado { get; set; }
        public bool? MeGusta { get; set; }
        public bool? Favorito { get; set; }
        public int? UsuarioId { get; set; }
    }
}
