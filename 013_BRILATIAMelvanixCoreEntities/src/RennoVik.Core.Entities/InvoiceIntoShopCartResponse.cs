/*
 * Invoice data that reports whether the invoice is already in the current shop cart.
 */
using RennoVik.Core.Entities.Interfaces;

namespace RennoVik.Core.Entities
{
    public class InvoiceIntoShopCartResponse : IInvoiceData
    {
        public string Unit { get; set; }
        
        public string InvoiceNumber { get; set; }
        
        public string InvoiceType { get; set; }
        
        public string InvoicePrefix { get; set; }
        
        public bool IsIntoCurrentShopCart { get; set; }

        /// <summary>
        /// Joins type, prefix and number with dashes, and a null part becomes empty, e.g. type A,
        /// prefix 0001 and a null number give A-0001-.
        /// </summary>
        public string InvoiceFormatted => $"{InvoiceType}-{InvoicePrefix}-{InvoiceNumber}";
    }
}
