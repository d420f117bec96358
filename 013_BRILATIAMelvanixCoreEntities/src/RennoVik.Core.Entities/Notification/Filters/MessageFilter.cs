/*
 * Adds an optional message id to the FiltroBase criteria.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Notification.Filters
{
    public class MessageFilter : FiltroBase
    {
        public int? MessageId { get; set; }
    }
}
