namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa al resultado obtenido desde la DB
    /// </summary>
    public class InvoiceIntoShopCartResponseDb
    {
        /// <summary>
        /// Holds the same data as InvoiceIntoShopCartResponse, under the database column names.
        /// </summary>
        public string Unidad { get; set; }
        public string TipoComprobante { get; set; }
        public string PrefijoComprobante { get; set; }
        public string NumeroComprobante { get; set; }
        public bool EstaEnElCarritoActual { get; set; }
    }
}
