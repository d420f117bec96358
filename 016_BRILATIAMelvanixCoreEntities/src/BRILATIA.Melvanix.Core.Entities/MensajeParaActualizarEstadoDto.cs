/*
 * Carries the same state flags as MensajeEstadoDto, but the message ids arrive as one string
 * rather than a list, and no validation is provided.
 */
namespace BRILATIA.Melvanix.Core.Entities
{
    public class MensajeParaActualizarEstadoDto
    {
        public int EntidadId { get; set; }
        
        public string MensajeIds { get; set; }

        public bool? Notificado { get; set; }
        public bool? Leido { get; set; }
        public bool? Despachado { get; set; }
        public bool? MeGusta { get; set; }
        public bool? Favorito { get; set; }
        public int? UsuarioId { get; set; }
    }
}
