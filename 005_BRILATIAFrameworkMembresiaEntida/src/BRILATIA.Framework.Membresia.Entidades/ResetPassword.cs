using System;
using System.Linq;
using System.Security;

namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase para resetear password
    /// </summary>
    public class ResetPassword
    {
        /// <summary>
        /// la Contraseña anterior.
        /// </summary>
        public SecureString PasswordAnterior { get; set; }
        /// <summary>
        /// La contraseña Nueva.
        /// </summary>
        public SecureString Password { get; set; }

        /// <summary>
        /// Leaves both SecureString properties null for callers that assign them later.
        /// </summary>
        public ResetPassword()
        {

        }

        /// <summary>
        /// Crea una instancia con los passwords
        /// </summary>
        /// <param name="passwordAnterior">El password anterior</param>
        /// <param name="password">El password nuevo</param>
        public ResetPassword(string passwordAnterior, string password)
        {
            // Null and empty passwords both throw ArgumentException before either SecureString is
            // created.
            if (string.IsNullOrEmpty(passwordAnterior))
            {
                throw new ArgumentException("El passwordAnterior debe ser valido");
            }

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("El password debe ser valido");

            PasswordAnterior = new SecureString();
            passwordAnterior.ToCharArray().ToList().ForEach(PasswordAnterior.AppendChar);
            // Read-only from here on; any later AppendChar throws InvalidOperationException.
            PasswordAnterior.MakeReadOnly();

            Password = new SecureString();
            password.ToCharArray().ToList().ForEach(Password.AppendChar);
            Password.MakeReadOnly();

        }
    }
}
