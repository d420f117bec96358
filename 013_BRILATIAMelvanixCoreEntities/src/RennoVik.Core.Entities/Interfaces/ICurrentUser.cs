/*
 * Describes the signed-in user: identity, branch and scope ids, role, permissions, claims, tokens
 * and the current entity. UsuarioId is a plain int here, while only EntidadActualId is nullable.
 */
using System;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Interfaces
{
    public interface ICurrentUser
    {
        int UsuarioId { get; set; }
        string NombreUsuario { get; set; }
        string Nombre { get; set; }
        string Apellido { get; set; }
        long SucursalId { get; set; }
        int AmbitoId { get; set; }
        string Email { get; set; }
        bool Verificado { get; set; }
        string Rol { get; set; }
        Dictionary<string, object> Claims { get; set; }
        string Token { get; set; }
        string RefreshToken { get; set; }
        List<string> Permisos { get; set; }
        string EntidadActualDescripcion { get; set; }
        Nullable<int> EntidadActualId { get; set; }


    }
}
