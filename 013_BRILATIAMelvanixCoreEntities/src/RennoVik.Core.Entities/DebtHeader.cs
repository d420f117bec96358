using System.Collections.Generic;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa la cabecera donde se muestra el resumen de deuda
    /// </summary>
    public class DebtHeader 
    {
        /// <summary>
        /// Neither list is initialized here, so both stay null until assigned.
        /// </summary>
        public List<Invoice> InvoicesToPay{ get; set; }
        public List<Invoice> OwedInvoices { get; set; }
        public bool IsAllowedGenerateRd { get; set; }
        public decimal TotalDebtBalance { get; set; }
        /// <summary>
        /// Set independently of TotalDebtBalance. Nothing here keeps the two in step.
        /// </summary>
        public string TotalDebtBalanceFormatted { get; set; }
        public bool HasAutomaticDebit { get; set; }
        public bool HasOnlineInvoice { get; set; }
        public bool IsAllowedChangeOnlineInvoice { get; set; }
    }
}
