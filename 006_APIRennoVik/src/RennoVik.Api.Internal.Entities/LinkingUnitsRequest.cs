/*
 * Same fields as LinkingUnitsFormat but without JSON names, so they bind by property name.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RennoVik.Api.Internal.Entities
{
    public class LinkingUnitsRequest
    {
        public string Channel { get; set; }

        public string Email { get; set; }

        public List<string> Units { get; set; }
    }
}
