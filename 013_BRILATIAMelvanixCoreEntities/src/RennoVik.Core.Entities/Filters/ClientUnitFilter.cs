/*
 * Filter criteria holding a single, non-nullable user id.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Filters
{
    public class ClientUnitFilter : FiltroBase
    {
        public int UsuarioId { get; set; }
    }
}
