/*
 * Wraps per-weekday hour lists; with no JSON name, it binds as "DaysOutOfService".
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace RennoVik.Api.Internal.Entities
{
    public class OutOfServiceResponse
    {

        public List<DaysOutOfService> DaysOutOfService { get; set; }

    }

}
