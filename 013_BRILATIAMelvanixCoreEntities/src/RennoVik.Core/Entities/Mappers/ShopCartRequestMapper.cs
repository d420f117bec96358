using RennoVik.Api.Internal.Entities;
using System;

namespace RennoVik.Core.Entities.Mappers
{
    public static class ShopCartRequestMapper
    {

        public static ShopCartRequest FromDebtStatusInvoice(DebtStatusInvoice debtStatusInvoice)
        {
            return new ShopCartRequest
            {
                InvoiceType = debtStatusInvoice.InvoiceType,
                InvoicePrefix = debtStatusInvoice.InvoicePrefix,
                InvoiceNumber = debtStatusInvoice.InvoiceNumber,
                DueDate = DateTime.Parse(debtStatusInvoice.DueDate1),
                Balance = decimal.Parse(debtStatusInvoice.Balance)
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

            if (invoice.DueDate.HasValue)
                shopCartReques.DueDate = invoice.DueDate.Value;

            shopCartReques.Balance = invoice.Balance;

            return shopCartReques;
        }

    }
}
