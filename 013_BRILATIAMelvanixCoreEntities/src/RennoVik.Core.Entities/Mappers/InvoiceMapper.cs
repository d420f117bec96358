/*
 * Converts debt-status invoices, whose amounts and dates arrive as text, into Invoice objects. It
 * splits them by due date into invoices still to pay and invoices already owed, each sorted with
 * the latest due date first.
 */
using RennoVik.Api.Internal.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RennoVik.Core.Entities.Mappers
{
    public static class InvoiceMapper
    {

        /// <summary>
        /// Argentine Spanish culture uses a comma as the decimal separator and a period to group
        /// thousands, so "1.234,56" converts to 1234.56.
        /// </summary>
        private static CultureInfo CULTUREINFO_ES_AR = new CultureInfo("es-Ar");
        private const string POSITIVE_STRING = "s";
        private const string NO_DATA = "S/D";
        private const string DATE_FORMAT = "dd/MM/yyyy";

        public static Invoice DebtStatusInvoiceToInvoice(DebtStatusInvoice debtStatusInvoice)
        {

            var invoice = new Invoice();

            // An empty or null Balance becomes 0 and "$0". Otherwise the formatted text is the raw
            // string with a leading $, not a reformatting of the parsed number.
            invoice.Balance = string.IsNullOrEmpty(debtStatusInvoice.Balance) ? 0m : Convert.ToDecimal(debtStatusInvoice.Balance, CULTUREINFO_ES_AR);
            invoice.BalanceFormatted = string.IsNullOrEmpty(debtStatusInvoice.Balance) ? "$0" : $"${debtStatusInvoice.Balance}";
            
            if (!string.IsNullOrEmpty(debtStatusInvoice.DueDate1))
            {
                // Exact dd/MM/yyyy parse; other layouts throw FormatException. Without DueDate1,
                // DueDate stays unset and the text becomes S/D.
                invoice.DueDate = DateTime.ParseExact(debtStatusInvoice.DueDate1, DATE_FORMAT, CultureInfo.InvariantCulture);
                invoice.DueDateFormated = debtStatusInvoice.DueDate1;
            }
            else
            {
                invoice.DueDateFormated = NO_DATA;
            }

            invoice.InvoiceNumber = debtStatusInvoice.InvoiceNumber;
            invoice.InvoicePrefix = debtStatusInvoice.InvoicePrefix;
            invoice.InvoiceType = debtStatusInvoice.InvoiceType;
            // True only for "s" in either case; "N" or "si" give false.
            invoice.IsAllowedCharge = !string.IsNullOrEmpty(debtStatusInvoice.IsAllowedCharge) && debtStatusInvoice.IsAllowedCharge.ToLower() == POSITIVE_STRING ? true : false;
            invoice.IsAllowedPrint = debtStatusInvoice.IsAllowedPrint;

            return invoice;

        }

        public static List<Invoice> DebtStatusInvoiceToInvoicesToPay(List<DebtStatusInvoice> debtStatusInvoices)
        {

            var invoices = new List<Invoice>();

            foreach (var debtStatusInvoice in debtStatusInvoices)
            {

                var invoice = DebtStatusInvoiceToInvoice(debtStatusInvoice);

                // An invoice due strictly after now counts as to pay. An invoice with no due date
                // compares false here and in the owed list, so it appears in neither.
                if (invoice.DueDate > DateTime.Now)
                {
                    invoices.Add(invoice);
                }

            }

            return invoices.OrderByDescending(i => i.DueDate).ToList();

        }

        public static List<Invoice> DebtStatusInvoiceToOwedInvoices(List<DebtStatusInvoice> debtStatusInvoices)
        {

            var invoices = new List<Invoice>();

            foreach (var debtStatusInvoice in debtStatusInvoices)
            {
                var invoice = DebtStatusInvoiceToInvoice(debtStatusInvoice);
                // A parsed date falls at midnight, so an invoice due today is already owed once
                // the day has begun.
                if (invoice.DueDate <= DateTime.Now)
                {
                    invoices.Add(invoice);
                }
            }


            return invoices.OrderByDescending(i => i.DueDate).ToList();

        }

    }
}
