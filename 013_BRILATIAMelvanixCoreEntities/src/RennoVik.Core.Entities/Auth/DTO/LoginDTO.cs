/*
 * Carries one user's sign-in and account data: identity, names, email, current and new password,
 * secret question and answer, document and refresh token.
 */
namespace RennoVik.Core.Entities.Auth.DTO
{
    public class LoginDTO
    {
        /// <summary>
        /// Nullable, so a request can omit the user id; EntidadId and Verificado are not nullable
        /// and default to 0 and false.
        /// </summary>
        public int? UsuarioId { get; set; }
        public string NombreUsuario { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public bool? CambiarPass { get; set; }
        public string PasswordNuevo { get; set; }
        public int EntidadId { get; set; }
        public string PreguntaSecreta { get; set; }
        public string PreguntaSecretaRespuesta { get; set; }
        public bool Verificado { get; set; }
        public string DocumentoNumero { get; set; }
        public int? DocumentoTipoId { get; set; }
        public string RefreshToken { get; set; }
    }
}
