/*
 * Carries one user's identity, last login and activity times, enabled and deleted flags, entity
 * id, and an issued token with its expiry kept as text; only UsuarioId and IsEliminado are
 * nullable.
 */
using System;

namespace RennoVik.Core.Entities.Auth.DTO
{
    public class UsuarioDTO
    {
        public int? UsuarioId { get; set; }
        public string NombreUsuario { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Email { get; set; }
        public DateTime FechaUltimoLogin { get; set; }
        public DateTime FechaUltimaActividad { get; set; }
        public bool Habilitado { get; set; }
        public int EntidadId { get; set; }
        public Nullable<bool> IsEliminado { get; set; }
        public string Token { get; set; }
        public string TokenExpiresIn { get; set; }
    }
}
