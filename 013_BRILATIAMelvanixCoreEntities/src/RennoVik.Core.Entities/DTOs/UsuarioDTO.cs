/*
 * Result of a login handed to the client: the tokens plus the user's names.
 */
namespace RennoVik.Core.Entities.DTOs
{
    public class UsuarioDTO
    {
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
    }
}
