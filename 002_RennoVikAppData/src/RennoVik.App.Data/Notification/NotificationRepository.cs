/*
 * Forwards notification search, state updates, mark-all-read and deletion to the injected
 * notification service and returns its OperationResult unchanged. Unlike the other repositories,
 * it does not derive from BaseRepository and has no HandleResponse step, so whatever the service
 * reports reaches the caller as is.
 */
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Notification
{
    public class NotificationRepository : INotificationRepository
    {
        private INotificationService _apiService;

        public NotificationRepository(INotificationService apiService)
        {
            _apiService = apiService;
        }

        public async Task<OperationResult<List<MelvanixMensajeExtension>>> SearchAsync(CancellationToken ct, NotificacionFiltro filtro)
        {
            return await _apiService.SearchAsync(ct, filtro);
        }

        public async Task<OperationResult<bool>> StateUpdateAsync(CancellationToken ct, NotificacionEstadoActualizar model)
        {
            return await _apiService.StateUpdateAsync(ct, model);
        }

        /// <summary>
        /// Takes only the user id, with no filter.
        /// </summary>
        public async Task<OperationResult<bool>> MarkAllAsReadAsync(CancellationToken ct, int userId)
        {
            return await _apiService.MarkAllAsReadAsync(ct, userId);
        }

        /// <summary>
        /// Forwards to the service's DeleteNotificationAsync, using the same filter type as
        /// SearchAsync.
        /// </summary>
        public async Task<OperationResult<bool>> DeleteNotification(CancellationToken ct, NotificacionFiltro filtro)
        {
            return await _apiService.DeleteNotificationAsync(ct, filtro);
        }
    }
}
