/*
 * View model for the password reset form, holding the user's names, a Guid token, the new password
 * twice and a time-limit flag. Its data annotations require both password fields to be non-empty
 * and equal.
 */
using BRILATIA.Framework.Membresia.Entidades.Interfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BRILATIA.Framework.Membresia.Entidades.ViewModels
{
    public class ResetPasswordVm
    {
        public string Nombre { get; set; }

        public string Apellido { get; set; }

        public Guid Token { get; set; }

        [DisplayName("Nueva Contraseña")]
        [DataType(DataType.Password)]
        [Required(ErrorMessage = ("Ingrese su Contraseña"), AllowEmptyStrings = false)]
        public string Password { get; set; }

        [DisplayName("Reingrese la contraseña")]
        [DataType(DataType.Password)]
        [Compare("Password", ErrorMessage = ("La contraseña y la confirmación no son iguales"))]
        [Required(ErrorMessage = ("Debe re-ingresar la contraseña"), AllowEmptyStrings = false)]
        public string RepetirPassword { get; set; }

        public bool LimiteTiempoExcedido { get; set; }

        public string NombreCompleto
        {
            get
            {
                // Example: Nombre "X" with Apellido null or empty gives "X", and with Apellido "Y"
                // gives "X Y".
                return string.IsNullOrEmpty(Apellido) ? Nombre : Nombre + " " + Apellido;
            }
        }

    }
}
