/*
 * Result of adding an invoice to the cart, built from the database row ShopCartResponseDb. It
 * carries the cart's running total and invoice count, plus the total formatted as currency.
 */
using System.Globalization;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa el resultado de agregar un comprobante en el carrito
    /// </summary>
    public class ShopCartResponse
    {
        private const string FORMAT_CURRENCY = "C";
        
        private readonly CultureInfo CULTUREINFO_ES_AR = new CultureInfo("es-AR");

        public int TransactionId { get; set; }
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public decimal Total { get; set; }
        public int Count { get; set; }

        public ShopCartResponse() { }

        /// <summary>
        /// Maps Id to TransactionId, Exito to IsSuccess, SaldoTotal to Total and
        /// CantidadComprobantes to Count.
        /// </summary>
        public ShopCartResponse(ShopCartResponseDb shopCartResponseDb)
        {
            TransactionId = shopCartResponseDb.Id;
            IsSuccess = shopCartResponseDb.Exito;
            Message = shopCartResponseDb.Mensaje;
            Total = shopCartResponseDb.SaldoTotal;
            Count = shopCartResponseDb.CantidadComprobantes;
        }

        /// <summary>
        /// Uses the C specifier with the instance's own es-AR CultureInfo.
        /// </summary>
        public string TotalFormatted => Total.ToString(FORMAT_CURRENCY, CULTUREINFO_ES_AR);
    }
}
