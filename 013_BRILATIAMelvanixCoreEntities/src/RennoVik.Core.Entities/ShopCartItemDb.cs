/*
 * Row shape of a shop cart item as read from the database, with Spanish column names.
 * ShopCartItem's constructor maps it to English properties.
 */
using System;

namespace RennoVik.Core.Entities 
{
    public class ShopCartItemDb 
    {
        public int TransaccionId { get; set; }
        public DateTime Vencimiento { get; set; }
        public decimal Saldo { get; set; }
        public string TipoComprobante { get; set; }
        public string PrefijoComprobante { get; set; }
        public string NumeroComprobante { get; set; }
        public string Unidad { get; set; }
        public string UnidadAlias { get; set; }
    }
}
