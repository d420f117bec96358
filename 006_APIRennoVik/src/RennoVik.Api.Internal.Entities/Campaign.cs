/*
 * Describes a message campaign as carried in JSON: its subject and body text, the zones and
 * neighborhoods it targets, which of three delivery channels are switched on, and a validity date.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class Campaign
    {
        [JsonPropertyName("id_lote_campaing")]
        public int CampaignId { get; set; }

        [JsonPropertyName("asunto")]
        public string Subject { get; set; }

        [JsonPropertyName("zonas")]
        public List<Zone> Zones { get; set; }

        [JsonPropertyName("barrios")]
        public List<Neighborhood> Neighborhoods { get; set; }

        [JsonPropertyName("texto")]
        public string Text { get; set; }

        [JsonPropertyName("canal_email")]
        public bool ChannelEmail { get; set; }

        [JsonPropertyName("canal_app")]
        public bool ChannelApp { get; set; }

        [JsonPropertyName("canal_sms")]
        public bool ChannelSms { get; set; }

        /// <summary>
        /// System.Text.Json reads this from an ISO 8601 string by default, so other date shapes
        /// fail deserialization.
        /// </summary>
        [JsonPropertyName("vigencia")]
        public DateTime DueDate { get; set; }
    }
}
