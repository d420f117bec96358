/*
 * Contract for the user's notification list: search by filter, change a notification's state, mark
 * all read, and delete by filter.
 */
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Notifications.Interfaces
{
    public interface INotificationService
    {
        Task<OperationResult<List<MelvanixMensajeExtension>>> SearchAsync(CancellationToken ct, NotificacionFiltro filtro);

        Task<OperationResult<bool>> StateUpdateAsync(CancellationToken ct, NotificacionEstadoActualizar model);

        /// <summary>
        /// Acts on every notification of the given user id and returns a bool in an
        /// OperationResult.
        /// </summary>
        Task<OperationResult<bool>> MarkAllAsReadAsync(CancellationToken ct, int userId);

        Task<OperationResult<bool>> DeleteNotificationAsync(CancellationToken ct,NotificacionFiltro filtro);
    }
}
