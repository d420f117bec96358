using RennoVik.Core.Entities.Interfaces;
using System;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Entidad para el display del resumen de los comprobantes que un cliente le debe a la institución.
    /// </summary>
    public class Invoice : IInvoiceData, IInvoiceDataWithUnit
    {
        public bool IsAllowedCharge { get; set; }
        public bool IsAllowedPrint { get; set; }
        /// <summary>
        /// DueDateFormated and BalanceFormatted are stored strings, not derived from DueDate and
        /// Balance.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public string DueDateFormated { get; set; }
        public decimal Balance { get; set; }
        public string BalanceFormatted { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceType { get; set; }
        public string InvoicePrefix { get; set; }
        public string Unit { get; set; }
        public bool IsIntoCurrentShopCart { get; set; }
        /// <summary>
        /// Type A, prefix 0001 and number 123 give "A-0001-123". InvoiceIntoShopCartResponse and
        /// ShopCartItem build the same pattern.
        /// </summary>
        public string InvoiceFormatted => $"{InvoiceType}-{InvoicePrefix}-{InvoiceNumber}";
        /// <summary>
        /// True only when charging is allowed and the invoice is not already in the current cart.
        /// </summary>
        public bool IsAllowedToAddInShopCard => IsAllowedCharge && !IsIntoCurrentShopCart;
    }
}
