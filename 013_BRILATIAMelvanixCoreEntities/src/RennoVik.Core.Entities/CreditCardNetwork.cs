namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Representa el valor asocido a una red de tarjetas de crédito.
    /// </summary>
    public class CreditCardNetwork
    {
        /// <summary>
        /// Lookup row keyed by a short id. CreditCard carries the network as CreditCardNetworkEnum
        /// rather than this type.
        /// </summary>
        public short CreditCardNetworkId { get; set; }
        public string Abbreviation { get; set; }
        public string Description { get; set; }
    }
}
