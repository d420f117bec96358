using System;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa la peticion para agregar un item al carrito de compras
    /// </summary>
    public class ShopCartRequest
    {
        public int UserId { get; set; }
        /// <summary>
        /// A long here, while ShopCartItem and Invoice hold Unit as a string.
        /// </summary>
        public long Unit { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceType { get; set; }
        public string InvoicePrefix { get; set; }
        public DateTime DueDate { get; set; }
        public decimal Balance { get; set; }
    }
}
