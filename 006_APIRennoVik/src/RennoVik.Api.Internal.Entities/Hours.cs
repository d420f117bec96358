/*
 * A time span given by Since and To date-time values.
 */
using System;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class Hours
    {
        public DateTime Since { get; set; }
        public DateTime To { get; set; }
    }
}
