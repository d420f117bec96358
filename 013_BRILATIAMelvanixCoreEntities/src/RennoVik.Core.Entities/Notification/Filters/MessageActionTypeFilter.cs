/*
 * Filters by message action type, message, action or description. The ids are nullable, so each
 * criterion can be left unset.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Notification.Filters
{
    public class MessageActionTypeFilter : FiltroBase
    {
        public int? MessageActionTypeId { get; set; }
        public int? MessageId { get; set; }
        public int? ActionId { get; set; }
        public string Description { get; set; }
    }
}
