/*
 * Criteria for a personalized user search tied to a message and a filter. It holds ticket and
 * point date ranges, a kilometre distance, point bounds, and city and pharmacy selections; the
 * lists start empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RennoVik.Core.Entities.Notification.Enums;

namespace RennoVik.Core.Entities.Notification.Filters
{
    public class PersonalizedUserSearch
    {
        public int? MessageId { get; set; }
        public int? NotificationFilterId { get; set; }
        public DateTime? TicketDateFrom { get; set; }
        public DateTime? TicketDateTo { get; set; }

        /// <summary>
        /// KmDistance, PointFrom and PointTo accept only whole digit strings such as "25", so "2.5"
        /// fails and null passes. Each value stays a string until a caller parses it.
        /// </summary>
        [RegularExpression(@"^\d+$", ErrorMessage = "Sólo números, sin comas ni puntos")]
        public string KmDistance { get; set; }

        [RegularExpression(@"^\d+$", ErrorMessage = "Sólo números, sin comas ni puntos")]
        public string PointFrom { get; set; }

        [RegularExpression(@"^\d+$", ErrorMessage = "Sólo números, sin comas ni puntos")]
        public string PointTo { get; set; }
        public List<GenericFilter> TicketCities { get; set; } = new List<GenericFilter>();
        public List<GenericFilter> Cities { get; set; } = new List<GenericFilter>();
        public List<GenericFilter> TicketPharmacy { get; set; } = new List<GenericFilter>();
        public NotificationFilterTypeEnum FilterTypeId { get; set; }
        public DateTime? PointDateFrom { get; set; }
        public DateTime? PointDateTo { get; set; }
        public int UserIdLastModified { get; set; }
    }
}
