/*
 * Carries a request to link a user in an entity to a list of group ids, with an optional ámbito.
 */
using System.Collections.Generic;

namespace BRILATIA.Framework.Membresia.Entidades
{
    public class UsuarioAsignarGrupo
    {
        public int EntidadId { get; set; }
        public int UsuarioId { get; set; }
        public int? AmbitoId { get; set; }
        public string AmbitoDescripcion { get; set; }
        public List<int> GruposIds { get; set; }
    }
}
