using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities.Usuario
{
    /// <summary>
    /// Representa el valor asociado a un telefono.
    /// </summary>
    public class Telefono
    {
        /// <summary>
        /// Held as integers, so a leading zero in the number or area code is not kept.
        /// </summary>
        public long Numero { get; set; }
        public int CodigoArea { get; set; }
        public int TelefonoTipoId { get; set; }
    }
}
