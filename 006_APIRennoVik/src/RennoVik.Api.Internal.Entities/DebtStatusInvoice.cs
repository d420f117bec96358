/*
 * One invoice line of a debt status, with due date and balance kept as strings, and flags for
 * charging and printing.
 */
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class DebtStatusInvoice
    {
        [JsonPropertyName("fec_vto1")]
        public string DueDate1 { get; set; }

        [JsonPropertyName("per_cob")]
        public string IsAllowedCharge { get; set; }

        [JsonPropertyName("imprimible")]
        public bool IsAllowedPrint { get; set; }

        [JsonPropertyName("saldo")]
        public string Balance { get; set; }

        [JsonPropertyName("num_com")]
        public string InvoiceNumber { get; set; }

        [JsonPropertyName("tpo_com")]
        public string InvoiceType { get; set; }

        [JsonPropertyName("pre_com")]
        public string InvoicePrefix { get; set; }

        /// <summary>
        /// Builds the same dash-joined key as DebtBalanceResponse, e.g. A-0001-123.
        /// </summary>
        public string InvoiceFormatted
        {
            get
            {
                return InvoiceType + "-" + InvoicePrefix + "-" + InvoiceNumber;
            }
        }

        /// <summary>
        /// This and IsIntoCurrentShopCart have no JsonPropertyName, so they bind under their own
        /// property names.
        /// </summary>
        public string Unit { get; set; }

        public bool IsIntoCurrentShopCart { get; set; }
    }
}
