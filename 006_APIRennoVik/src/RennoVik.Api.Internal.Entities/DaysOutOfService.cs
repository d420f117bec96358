/*
 * Pairs a weekday with the hour ranges that apply on it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class DaysOutOfService
    {
        public DayOfWeek DayofWeek {  get; set; }
        public List<Hours> Hours { get; set; }
    }
}
