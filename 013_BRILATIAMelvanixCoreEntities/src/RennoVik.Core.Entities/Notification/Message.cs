/*
 * Notification message as it is edited and listed: required title and content, state and period
 * descriptions, an optional action element, attachments, images, filter types and the users it was
 * filtered to. The collections start empty, so callers can add to them without null checks.
 */
using RennoVik.Core.Entities.Enums;
using RennoVik.Core.Entities.Notification.Enums;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Melvanix.Core.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace RennoVik.Core.Entities.Notification
{
    public class Message
    {
        public int? MessageId { get; set; }

        [Required(ErrorMessage = "El Título es requerido.")]
        public string Title { get; set; }
        public int UserId { get; set; }
        public int NotificationStateTypeId { get; set; }
        public string NotificationStateTypeKey { get; set; }
        public string NotificationStateTypeDescription { get; set; }
        public bool Enabled { get; set; }
        public string Subject { get; set; }

        [Required(ErrorMessage = "La descripción es requerida.")]
        public string Content { get; set; }
        public string PeriodKey { get; set; }
        public string PeriodDescription { get; set; }
        public string ActionDescription { get; set; }
        public string UrlDescription { get; set; }
        public int? ActionElementId { get; set; }
        /// <summary>
        /// Reads ActionElementId through Nullable.ToString, which returns an empty string when no
        /// value is set, so 42 becomes "42" and null becomes "".
        /// </summary>
        public string ActionElementIdString
        {
            get { return this.ActionElementId.ToString(); }
        }

        public string ImageDescription { get; set; }
        public string PeriodDescriptionForUsers { get; set; }

        public List<Archivo> Files { get; set; } = new List<Archivo>();
        public List<Imagen> Images { get; set; } = new List<Imagen>();
        /// <summary>
        /// NotificationFilterTypes is a public field, unlike the other collections, which are
        /// properties.
        /// </summary>
        public List<NotificationFilterType> NotificationFilterTypes = new List<NotificationFilterType>();

        public string Url { get; set; }
        public DateTime? DateLastModified { get; set; }
        public int UserIdLastModified { get; set; }
        public List<string> UsersFiltered { get; set; } = new List<string>();
        public int TotalRows { get; set; }
    }
}
