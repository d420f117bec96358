namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase de reset password para sistemas que no sean net.
    /// </summary>
    public class ResetPasswordDTO
    {
        /// <summary>
        /// la Constraseña anterior.
        /// </summary>
        public string PasswordAnterior { get; set; }
        /// <summary>
        /// El password nuevo.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// La confirmación del password nuevo.
        /// </summary>
        public string PasswordConfirm { get; set; }
    }
}
