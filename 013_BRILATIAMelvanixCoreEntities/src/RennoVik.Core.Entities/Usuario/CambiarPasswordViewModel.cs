/*
 * Form model for entering a new password twice, with Spanish display labels for each field.
 */
using System.ComponentModel;

namespace RennoVik.Core.Entities.Usuario 
{
    public class CambiarPasswordViewModel 
    {
        [DisplayName("Nueva Contraseña")]
        public string PasswordNuevo { get; set; }
        
        [DisplayName("Confirmar Nueva Contraseña")]
        public string PasswordNuevoRepetir { get; set; }
    }
}
