/*
 * Wraps a single email address as its own object.
 */
namespace RennoVik.Core.Entities.Usuario
{
    public class UsuarioMail
    {
        public string Email { get; set; }
    }
}
