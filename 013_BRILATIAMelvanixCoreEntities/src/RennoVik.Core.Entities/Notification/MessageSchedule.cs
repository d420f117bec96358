/*
 * Schedule request for a message, with a send-now flag and a date window. Of these, only DateTo is
 * marked required for annotation validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RennoVik.Core.Entities.Notification
{
    public class MessageSchedule
    {
        public int MessageId { get; set; }
        public bool SendNow { get; set; }
        public DateTime? DateFrom { get; set; }

        [Required(ErrorMessage = "El campo Fecha desde es requerido")]
        public DateTime? DateTo { get; set; }
        public int UserIdLastModified { get; set; }
    }
}
