/*
 * Paged search criteria for notification filters: an optional date range, a filter type, numeric
 * point bounds kept as strings, and city, pharmacy and province selections.
 */
using RennoVik.Core.Entities.Notification.Enums;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RennoVik.Core.Entities.Notification.Filters
{
    public class CustomFilter : PaginadoBase
    {
        public int? MessageId { get; set; }
        public int? NotificationFilterId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public NotificationFilterTypeEnum FilterTypeId { get; set; }
        public string FilterTypeDescriptionKey { get; set; }
        public int UserIdLastModified { get; set; }

        /// <summary>
        /// The pattern needs one or more digits and nothing else, so "1500" passes while "1.500" or
        /// "-5" fails. A null value passes, because RegularExpressionAttribute skips null.
        /// </summary>
        [RegularExpression(@"^\d+$", ErrorMessage = "Sólo números, sin comas ni puntos")]
        public string PointTo { get; set; }

        [RegularExpression(@"^\d+$", ErrorMessage = "Sólo números, sin comas ni puntos")]
        public string PointFrom { get; set; }
        /// <summary>
        /// These three are public fields initialized to empty lists, not properties like the rest.
        /// </summary>
        public List<GenericFilter> Cities = new List<GenericFilter>();
        public List<GenericFilter> Pharmacy = new List<GenericFilter>();
        public List<GenericFilter> Provinces = new List<GenericFilter>();
    }
}
