/*
 * User search criteria: optional SucursalId, AmbitoId, GrupoId and UsuarioId, a RolesFuncionalesId
 * list with no default instance, and the ExcluirUsuarioBrilatia flag.
 */
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Filters
{
    public class UsuarioBuscarFiltro : FiltroBase
    {

        public int? SucursalId { get; set; }
        public int? AmbitoId { get; set; }
        public int? GrupoId { get; set; }
        public int? UsuarioId { get; set; }
        public List<int> RolesFuncionalesId { get; set; }
        public bool ExcluirUsuarioBrilatia { get; set; }

    }
}
