/*
 * Debt status for a unit: its invoices plus account data such as category, email, IvaType,
 * address, service, business name and balance.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace RennoVik.Api.Internal.Entities
{
    public class DebtStatus
    {
        [JsonPropertyName("comprobantes")]
        public List<DebtStatusInvoice> Invoices { get; set; }

        [JsonPropertyName("agrup_especial")]
        public string SpecialGroup { get; set; }

        [JsonPropertyName("unidad")]
        public string Unit { get; set; }

        [JsonPropertyName("situacion")]
        public string Situation { get; set; }

        /// <summary>
        /// This flag and IsAllowedChargeInvoice are strings, so System.Text.Json by default rejects
        /// a JSON true or false here; the JSON must send text.
        /// </summary>
        [JsonPropertyName("generaRd")]
        public string IsAllowedGenerateRd { get; set; }

        [JsonPropertyName("categoria")]
        public string Category { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("tpo_iva")]
        public string IvaType { get; set; }

        [JsonPropertyName("direccion")]
        public string Address { get; set; }

        [JsonPropertyName("permite_cobrar_fac")]
        public string IsAllowedChargeInvoice { get; set; }

        [JsonPropertyName("servicio")]
        public string Service { get; set; }

        /// <summary>
        /// A double, unlike DebtStatusInvoice.Balance, which is a string; a quoted number here
        /// fails under default options.
        /// </summary>
        [JsonPropertyName("saldo")]
        public double Balance { get; set; }

        [JsonPropertyName("razon")]
        public string BusinessName { get; set; }

        [JsonPropertyName("categoria_des")]
        public string CategoryDescription { get; set; }
    }
}
