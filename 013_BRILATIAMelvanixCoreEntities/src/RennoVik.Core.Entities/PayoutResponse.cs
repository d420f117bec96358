namespace RennoVik.Core.Entities
{
    /// <summary>
    /// TransactionId, ExternalReference and Url mirror the fields of the same names in
    /// ShopcartUpdateRequest.
    /// </summary>
    public class PayoutResponse
    {
        /// <summary>
        /// Identificador único del comprobante de pago asociado a la extracción.
        /// </summary>
        public int TransactionId { get; set; }
        
        /// <summary>
        /// Referencia externa relacionada con la extracción (ej: ID del proveedor).
        /// </summary>
        public string ExternalReference { get; set; }
        
        /// <summary>
        /// URL para comprobante de pago en formato PDF.
        /// </summary>
        public string Url { get; set; }
    }
}
