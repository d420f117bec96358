/*
 * Holds one period's consumption, with the period kept as text.
 */
using System;
using System.Globalization;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class Consumption
    {
        const string DATE_FORMAT = "MM/yyyy";

        [JsonPropertyName("consumo")]
        public decimal TotalConsumption { get; set; }

        [JsonPropertyName("periodo")]
        public string Period { get; set; }

        /// <summary>
        /// Parsed on each read with the invariant "MM/yyyy" pattern, which gives the first day of
        /// that month at midnight; any other shape throws FormatException.
        /// </summary>
        public DateTime PeriodDatetime
        {
            get
            {
                return DateTime.ParseExact(Period, DATE_FORMAT, CultureInfo.InvariantCulture);
            }
        }
    }
}
