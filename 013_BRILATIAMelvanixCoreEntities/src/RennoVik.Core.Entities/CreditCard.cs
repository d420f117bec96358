using RennoVik.Core.Entities.Enums;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Representa la información de una tarjeta de crédito.
    /// </summary>
    public class CreditCard
    {
        /// <summary>
        /// Same contact and document fields as BankAccount, with the card network in place of the
        /// bank.
        /// </summary>
        public long Unit { get; set; }
        public CreditCardNetworkEnum CreditCardNetwork { get; set; }
        /// <summary>
        /// Held as a string, so the digits are kept exactly as given.
        /// </summary>
        public string CreditCardNumber { get; set; }
        public string Surname { get; set; }
        public string Name { get; set; }
        public DocumentTypeEnum DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public string AreaCode { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// CreditCardNetworkDescription, PhoneTypeDescription and DocumentTypeDescription below are
        /// recomputed from the enum fields on each read.
        /// </summary>
        public PhoneTypeEnum PhoneType { get; set; }

        /// <summary>
        /// Gets a descriptive value that represents an external CreditCardNetworkEnum value.
        /// </summary>
        /// <returns>Descriptive value of external CreditCardNetworkEnum.</returns>
        public string CreditCardNetworkDescription => EnumHelper.GetDescription(CreditCardNetwork);

        /// <summary>
        /// Gets a descriptive value that represents an external PhoneTypeEnum value.
        /// </summary>
        /// <returns>Descriptive value of external PhoneTypeEnum.</returns>
        public string PhoneTypeDescription => EnumHelper.GetDescription(PhoneType);

        /// <summary>
        /// Gets a descriptive value that represents an external DocumentTypeEnum value.
        /// </summary>
        /// <returns>Descriptive value of external DocumentTypeEnum.</returns>
        public string DocumentTypeDescription => EnumHelper.GetDescription(DocumentType);
    }
}
