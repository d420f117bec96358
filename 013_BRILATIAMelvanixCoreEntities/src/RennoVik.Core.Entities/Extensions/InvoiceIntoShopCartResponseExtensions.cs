/*
 * Maps database rows about invoices in the shop cart to response objects, renaming the
 * Spanish-named fields to English properties.
 */
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Extensions
{
    public static class InvoiceIntoShopCartResponseExtensions
    {

        /// <summary>
        /// Builds a List eagerly, so the source is enumerated once, right away. It produces one
        /// output per input, in input order, and an empty source gives an empty list.
        /// </summary>
        public static IEnumerable<InvoiceIntoShopCartResponse> ToInvoiceIntoShopCartResponse(this IEnumerable<InvoiceIntoShopCartResponseDb> list)
        {

            var collection = new List<InvoiceIntoShopCartResponse>();

            foreach (var invoiceIntoShopCartResponseDb in list)
            {

                collection.Add(new InvoiceIntoShopCartResponse
                {
                    Unit = invoiceIntoShopCartResponseDb.Unidad,
                    InvoiceType = invoiceIntoShopCartResponseDb.TipoComprobante,
                    InvoicePrefix = invoiceIntoShopCartResponseDb.PrefijoComprobante,
                    InvoiceNumber = invoiceIntoShopCartResponseDb.NumeroComprobante,
                    IsIntoCurrentShopCart = invoiceIntoShopCartResponseDb.EstaEnElCarritoActual
                });

            }

            return collection;
        }

    }
}
