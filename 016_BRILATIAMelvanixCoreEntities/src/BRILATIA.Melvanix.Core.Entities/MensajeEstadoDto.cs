/*
 * Asks for state flags to be set on a list of messages for a user. Each flag is nullable, so any
 * subset of the flags can be given.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class MensajeEstadoDto
    {
        public int EntidadId { get; set; }
        public int? UsuarioId { get; set; }
        public List<long> MensajeIds { get; set; }

        public bool? Notificado { get; set; }
        public bool? Leido { get; set; }
        public bool? Despachado { get; set; }
        public bool? MeGusta { get; set; }
        public bool? Favorito { get; set; }
        public MensajeEstadoDto()
        {
            MensajeIds = new List<long>();
        }

        /// <summary>
        /// Fails when UsuarioId is 0 or below, or when there are no ids. A null UsuarioId passes,
        /// because a lifted comparison with null is false.
        /// </summary>
        public bool IsValid()
        {
            if (UsuarioId <= 0)
            {
                return false;
            }

            if (!MensajeIds.Any())
            {
                return false;
            }

            return true;
        }
    }
}
