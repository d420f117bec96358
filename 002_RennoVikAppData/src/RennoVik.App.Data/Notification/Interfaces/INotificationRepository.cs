/*
 * Contract for user notifications: search with NotificacionFiltro, update one notification's
 * state, mark all as read for a numeric user id, and delete.
 */
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Notification.Interfaces
{
    public interface INotificationRepository
    {
        /// <summary>
        /// Obtiene las notificaciones
        /// </summary>
        Task<OperationResult<List<MelvanixMensajeExtension>>> SearchAsync(CancellationToken ct, NotificacionFiltro filtro);

        /// <summary>
        /// Actualiza el estado de una notificacion
        /// </summary>
        Task<OperationResult<bool>> StateUpdateAsync(CancellationToken ct, NotificacionEstadoActualizar model);

        Task<OperationResult<bool>> MarkAllAsReadAsync(CancellationToken ct, int userId);
        /// <summary>
        /// Deletion takes the same filter type as SearchAsync and, unlike the others, has no Async
        /// suffix.
        /// </summary>
        Task<OperationResult<bool>> DeleteNotification(CancellationToken ct, NotificacionFiltro filtro);
    }
}
