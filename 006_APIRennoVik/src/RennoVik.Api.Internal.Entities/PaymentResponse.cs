/*
 * Holds last-payment data for an invoice: nullable payment and due dates, a nullable historic
 * value, a period and an invoice identifier, with getters that format them for display.
 */
using System;
using System.Globalization;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class PaymentResponse
    {
        private readonly CultureInfo CULTUREINFO_ES_AR = new CultureInfo("es-AR");
        const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fff";
        const string DATE_FORMAT_DDMMYYYY = "dd/MM/yyyy";
        const string FORMAT_CURRENCY = "C";

        [JsonPropertyName("ult_pago")]
        public DateTime? LastPayment { get; set; }

        [JsonPropertyName("comprobante")]
        public string InvoiceIdentifier { get; set; }

        [JsonPropertyName("valor_historico")]
        public double? HistoricValue { get; set; }

        [JsonPropertyName("vecimiento")]
        public DateTime? DueDate { get; set; }

        [JsonPropertyName("periodo")]
        public string Period { get; set; }

        /// <summary>
        /// Returns an empty string when there is no value; otherwise es-AR currency text, with '.'
        /// grouping thousands and ',' before the cents.
        /// </summary>
        public string HistoricValuelFormatted
        {
            get
            {
                if (!HistoricValue.HasValue)
                    return string.Empty;

                return HistoricValue.Value.ToString(FORMAT_CURRENCY, CULTUREINFO_ES_AR);
            }
        }

        /// <summary>
        /// Empty when null; otherwise day and month padded to two digits and a four-digit year,
        /// with '/' taken from the current culture since none is passed.
        /// </summary>
        public string DueDateFormated
        {
            get
            {
                if (!DueDate.HasValue)
                    return string.Empty;

                return DueDate.Value.ToString(DATE_FORMAT_DDMMYYYY);
            }
        }

        public string LastPaymentFormated 
        { 
            get
            {
                if (!LastPayment.HasValue)
                    return string.Empty;

                return LastPayment.Value.ToString(DATE_FORMAT_DDMMYYYY);
            }
        }

        /// <summary>
        /// Always a fixed Spanish sentence with InvoiceIdentifier inserted; a null identifier
        /// leaves a blank there.
        /// </summary>
        public string Status
        {
            get
            {
                return $"La Cobranza del Comprobante {InvoiceIdentifier} ha sido realizada normalmente.";
            }
        }
    }
}
