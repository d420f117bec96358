/*
 * User filter with optional AmbitoId, OrganismoId and UsuarioId, plus an ExcluirUsuarioBrilatia
 * flag that defaults to false.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Filters
{
    public class UsuarioFiltro : FiltroBase
    {
        public int? AmbitoId { get; set; }
        public int? OrganismoId { get; set; }
        public int? UsuarioId { get; set; }
        public bool ExcluirUsuarioBrilatia { get; set; }
    }
}
