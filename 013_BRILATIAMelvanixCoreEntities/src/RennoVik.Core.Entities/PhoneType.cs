namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Representa el valor asociado a los tipos de telefono (Celular, Fijo, Otros).
    /// </summary>
    public class PhoneType
    {
        /// <summary>
        /// Lookup row. BankAccount and CreditCard hold the phone type as PhoneTypeEnum instead.
        /// </summary>
        public short TelefonoTipoId { get; set; }
        public string Abreviatura { get; set; }
        public string Descripcion { get; set; }
    }
}
