/*
 * Client filter with an enabled flag and a list of user ids.
 */
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Filters
{
    public class ClientCompleteFilter : FiltroBase
    {

        public bool Habilitado { get; set; }
        public List<int> UsuarioIds { get; set; }

        /// <summary>
        /// Starts UsuarioIds empty so callers can add ids without a null check.
        /// </summary>
        public ClientCompleteFilter() : base ()
        {
            UsuarioIds = new List<int>();
        }

    }
}
