/*
 * Reads a CreditCard from JSON and rejects it unless six of its text properties hold values,
 * throwing a JsonException that names the first missing one. Writing applies no checks.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities.Converters
{
    public class CreditCardRequiredPropertyConverter : JsonConverter<CreditCard>
    {

        private const string PROPERTY_NAME_CREDITCARDNETWORK = "CreditCardNetwork";

        private const string PROPERTY_NAME_CREDITCARDNUMBER = "CreditCardNumber";

        private const string PROPERTY_NAME_SURNAME = "Surname";

        private const string PROPERTY_NAME_NAME = "Name";

        private const string PROPERTY_NAME_DOCUMENTTYPE = "DocumentType";

        private const string PROPERTY_NAME_DOCUMENTNUMBER = "DocumentNumber";

        private const string PROPERTY_NAME_AREACODE = "AreaCode";

        private const string PROPERTY_NAME_PHONENUMBER = "PhoneNumber";

        private const string PROPERTY_NAME_PHONETYPE = "PhoneType";


        /// <summary>
        /// Deserializes the whole object first, then checks CreditCardNumber, Surname, Name,
        /// DocumentNumber, AreaCode and PhoneNumber in that order. A card lacking both number and
        /// surname therefore reports only CreditCardNumber.
        /// </summary>
        public override CreditCard Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
        {

            CreditCard creditCard = JsonSerializer.Deserialize<CreditCard>(ref reader);

            VerifyProperty(PROPERTY_NAME_CREDITCARDNUMBER, creditCard.CreditCardNumber);
            VerifyProperty(PROPERTY_NAME_SURNAME, creditCard.Surname);
            VerifyProperty(PROPERTY_NAME_NAME, creditCard.Name);
            VerifyProperty(PROPERTY_NAME_DOCUMENTNUMBER, creditCard.DocumentNumber);
            VerifyProperty(PROPERTY_NAME_AREACODE, creditCard.AreaCode);
            VerifyProperty(PROPERTY_NAME_PHONENUMBER, creditCard.PhoneNumber);

            return creditCard;
        }

        /// <summary>
        /// Null and empty strings both fail, while a whitespace-only value passes. A missing
        /// Surname yields the message "Required Surname property".
        /// </summary>
        private static void VerifyProperty(string propertyName, string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyValue))
                throw new JsonException($"Required {propertyName} property");
        }

        /// <summary>
        /// Serializes the card as it stands with the serializer defaults, without validating its
        /// properties.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, CreditCard forecast, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, forecast);
        }

    }
}
