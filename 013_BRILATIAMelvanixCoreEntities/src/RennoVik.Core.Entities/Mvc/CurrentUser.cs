/*
 * Holds the signed-in user's identity, scope identifiers, role, claims, tokens and permission list
 * behind the ICurrentUser contract. It also records the entity that is currently chosen.
 */
using RennoVik.Core.Entities.Interfaces;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Mvc
{
    public class CurrentUser : ICurrentUser
    {
        public int UsuarioId { get; set; }
        public string NombreUsuario { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Email { get; set; }
        public bool Verificado { get; set; }
        public int AmbitoId { get; set; }
        public int EntidadId { get; set; }
        public long SucursalId { get; set; }
        public string Rol { get; set; }
        /// <summary>
        /// Claims and Permisos have no initializer, so they stay null until a caller assigns them;
        /// check for null before reading or adding.
        /// </summary>
        public Dictionary<string, object> Claims { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public List<string> Permisos { get; set; }

        /// <summary>
        /// Entidad seleccionada al momento de loguearse o cambiarla
        /// </summary>
        public string EntidadActualDescripcion { get; set; }

        /// <summary>
        /// Entidad seleccionada al momento de loguearse o cambiarla
        /// </summary>
        public int? EntidadActualId { get; set; }
    }
}
