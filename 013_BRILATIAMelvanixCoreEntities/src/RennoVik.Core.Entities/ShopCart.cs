/*
 * Shop cart holding a transaction id and its items. Count, Total and the formatted total are not
 * stored but recomputed from Items on every read, so they always follow the current list. The
 * total is formatted as currency in the es-AR culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa la información del carrito de compras.
    /// </summary>
    public class ShopCart
    {
        private const string FORMAT_CURRENCY = "C";
        
        private readonly CultureInfo CULTUREINFO_ES_AR = new CultureInfo("es-AR");

        public int TransactionId { get; set; }
        public List<ShopCartItem> Items { get; set; }

        public ShopCart()
        {
            Items = new List<ShopCartItem>();
        }

        public ShopCart(List<ShopCartItem> items)
        {
            // Stores the caller's list reference, so later changes to that list show up in Count
            // and Total.
            Items = items;
        }

        public int Count => Items.Count;

        /// <summary>
        /// Sums the item balances, so an empty cart gives 0.
        /// </summary>
        public decimal Total => Items.Select(i => i.Balance).Sum();

        public string TotalFormatted => Total.ToString(FORMAT_CURRENCY, CULTUREINFO_ES_AR);
    }
}
