namespace RennoVik.Core.Entities 
{
    /// <summary>
    /// Objeto que representa el resultado de agregar un comprobante en el carrito
    /// </summary>
    public class ShopCartResponseDb 
    {
        /// <summary>
        /// These names are read by the ShopCartResponse constructor, so renaming any of them breaks
        /// that mapping.
        /// </summary>
        public int Id { get; set; }
        public bool Exito { get; set; }
        public string Mensaje { get; set; }
        public decimal SaldoTotal { get; set; }
        public int CantidadComprobantes { get; set; }
    }
}
