/*
 * Derives from NotificacionFiltroTipoDto without adding or overriding anything.
 */
using BRILATIA.Melvanix.Core.Entities;

namespace RennoVik.Core.Entities.Notification
{
    public class NotificationFilterType : NotificacionFiltroTipoDto
    {
    }
}
