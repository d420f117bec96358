namespace RennoVik.Core.Entities 
{
    /// <summary>
    /// Representa el valor asociado a los errores que se pueden dar a la hora de generar un resumen de deuda.
    /// </summary>
    public class DebtBalanceGenerationErrorType
    {
        /// <summary>
        /// Lookup row keyed by a short id, with a text Identificador and a Descripcion.
        /// </summary>
        public short TipoErrorGeneracionResumenDeudaId { get; set; }
        public string Identificador { get; set; }
        public string Descripcion { get; set; }
    }
}
