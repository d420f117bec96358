/*
 * Identifies an invoice by type, number and prefix, with a read-only formatted form; the balance
 * variant adds a decimal amount.
 */
namespace RennoVik.Api.Internal.Entities.Interfaces
{
    public interface IInvoiceData
    {
        public string InvoiceType { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoicePrefix { get; set; }
        public string InvoiceFormatted { get; }
    }

    public interface IInvoiceDataWithBalance : IInvoiceData
    {
        public decimal Balance { get; set; }
    }
}
