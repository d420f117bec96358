/*
 * Holds the balance total for one invoice, with display helpers for the invoice key and the
 * amount.
 */
using System.Globalization;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class DebtBalanceResponse
    {
        /// <summary>
        /// Each instance builds its own es-AR culture, which only TotalFormatted uses.
        /// </summary>
        private readonly CultureInfo CULTUREINFO_ES_AR = new CultureInfo("es-AR");
        const string FORMAT_CURRENCY = "C";

        [JsonPropertyName("imp_tot")]
        public decimal Total { get; set; }

        [JsonPropertyName("num_com")]
        public string InvoiceNumber { get; set; }

        [JsonPropertyName("tpo_com")]
        public string InvoiceType { get; set; }

        [JsonPropertyName("pre_com")]
        public string InvoicePrefix { get; set; }

        /// <summary>
        /// Joins type, prefix and number with dashes, e.g. A, 0001 and 123 give A-0001-123; null
        /// parts become empty.
        /// </summary>
        public string InvoiceFormatted
        {
            get
            {
                return InvoiceType + "-" + InvoicePrefix + "-" + InvoiceNumber;
            }
        }

        public string TotalFormatted
        {
            get
            {
                return Total.ToString(FORMAT_CURRENCY, CULTUREINFO_ES_AR);
            }
        }
    }
}
