/*
 * Groups notification messages under a group name. Private setters fix both values after
 * construction, though the list stays the same instance the caller passed.
 */
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Hub
{
    public class NotificacionDTO
    {
        public string GroupName { get; private set; }
        public List<NotificationMessage> Mensajes { get; private set; }

        public NotificacionDTO(string groupName, List<NotificationMessage> mensajes)
        {
            GroupName = groupName;
            Mensajes = mensajes;
        }
    }
}
