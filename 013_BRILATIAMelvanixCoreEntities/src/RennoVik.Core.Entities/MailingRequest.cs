/*
 * Mailing request tying a user id and a Guid identifier to an optional unit number, an optional
 * reason type and an email data string.
 */
using System;

namespace RennoVik.Core.Entities
{
    public class MailingRequest
    {
        public int UserId { get; set; }

        public Guid Identifier { get; set; }

        public long? UnitNumber { get; set; }

        public int? ReasonTypeId { get; set; }

        public string EmailData { get; set; }
    }
}
