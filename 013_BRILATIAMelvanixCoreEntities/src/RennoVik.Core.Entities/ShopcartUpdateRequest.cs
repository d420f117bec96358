using RennoVik.Core.Entities.Enums;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa el estado del pago.
    /// </summary>
    public class ShopcartUpdateRequest
    {
        public int UserId { get; set; }
        public int TransactionId { get; set; }
        public string ExternalReference { get; set; }
        /// <summary>
        /// Target cart state. Url and ExternalReference match the fields of PayoutResponse.
        /// </summary>
        public ShopCartStateEnum Estado { get; set; }
        public string Url { get; set; }
    }
}
