/*
 * Builds shop cart requests either from a raw debt-status invoice, by parsing its text, or from an
 * already mapped Invoice.
 */
using RennoVik.Api.Internal.Entities;
using System;
using System.Globalization;

namespace RennoVik.Core.Entities.Mappers
{
    public static class ShopCartRequestMapper
    {
        private static CultureInfo CULTUREINFO_ES_AR = new CultureInfo("es-Ar");

        /// <summary>
        /// Parses with Argentine Spanish rules, day before month and comma decimals, so "1.234,56"
        /// becomes 1234.56. An empty or malformed due date or balance throws.
        /// </summary>
        public static ShopCartRequest FromDebtStatusInvoice(DebtStatusInvoice debtStatusInvoice)
        {
            return new ShopCartRequest
            {
                InvoiceType = debtStatusInvoice.InvoiceType,
                InvoicePrefix = debtStatusInvoice.InvoicePrefix,
                InvoiceNumber = debtStatusInvoice.InvoiceNumber,
                DueDate = DateTime.Parse(debtStatusInvoice.DueDate1, CULTUREINFO_ES_AR),
                Balance = decimal.Parse(debtStatusInvoice.Balance, CULTUREINFO_ES_AR)
            };
        }

        public static ShopCartRequest FromInvoice(Invoice invoice)
        {
            var shopCartReques = new ShopCartRequest
            {
                InvoiceType = invoice.InvoiceType,
                InvoicePrefix = invoice.InvoicePrefix,
                InvoiceNumber = invoice.InvoiceNumber
            };

            // A missing due date leaves the request's DueDate at its default.
            if (invoice.DueDate.HasValue)
                shopCartReques.DueDate = invoice.DueDate.Value;

            shopCartReques.Balance = invoice.Balance;

            return shopCartReques;
        }

    }
}
