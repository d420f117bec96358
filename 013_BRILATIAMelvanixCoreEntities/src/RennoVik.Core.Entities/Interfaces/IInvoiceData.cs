/*
 * Identifies an invoice by type, number and prefix, with a read-only formatted form that each
 * implementer computes. Two extensions add a balance or a unit.
 */
namespace RennoVik.Core.Entities.Interfaces
{
    public interface IInvoiceData
    {
        string InvoiceType { get; set; }
        string InvoiceNumber { get; set; }
        string InvoicePrefix { get; set; }
        string InvoiceFormatted
        {
            get;
        }
    }

    public interface IInvoiceDataWithBalance : IInvoiceData
    {
        decimal Balance { get; set; }
    }

    public interface IInvoiceDataWithUnit : IInvoiceData
    {
        string Unit { get; set; }
    }
}
