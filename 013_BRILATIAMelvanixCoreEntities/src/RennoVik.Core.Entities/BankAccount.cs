using RennoVik.Core.Entities.Enums;

namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Representa un valor asociado a una cuenta bancaria.
    /// </summary>
    public class BankAccount
    {
        /// <summary>
        /// Unit is a long here, while Invoice and the cart items keep it as a string.
        /// </summary>
        public long Unit { get; set; }
        public string BankName { get; set; }
        public string CBU { get; set; }
        public string Surname { get; set; }
        public string Name { get; set; }
        public DocumentTypeEnum DocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public string AreaCode { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// The description properties below have no setter and store nothing. They are computed
        /// from PhoneType and DocumentType on every read.
        /// </summary>
        public PhoneTypeEnum PhoneType { get; set; }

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
