/*
 * Login form model whose data-annotation attributes make CUIL and password required, reject empty
 * strings and carry Spanish error messages; the password is also marked as a password field.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace RennoVik.Core.Entities.Usuario
{
    public class LoginViewModel
    {
        [DisplayName("CUIL")]
        [Required(ErrorMessage = "El CUIL es obligatorio", AllowEmptyStrings = false)]
        public string Cuil { get; set; }
        
        [DisplayName("Contraseña")]
        [DataType(DataType.Password)]
        [Required(ErrorMessage = "La contraseña es obligatoria", AllowEmptyStrings = false)]
        public string Password { get; set; }

        [DisplayName("Recordarme")]
        public bool Recordarme { get; set; }
    }
}
