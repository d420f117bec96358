/*
 * Notification operations against the API: search by filter, update one notification's state, mark
 * all as read for a user, and delete by filter. Each goes through an INotificationApiDefinition
 * client from IAuthenticatedService with the caller's cancellation token.
 */
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Notifications
{
    public class NotificationService : INotificationService
    {
        IAuthenticatedService _apiService;
        public NotificationService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<OperationResult<List<MelvanixMensajeExtension>>> SearchAsync(CancellationToken ct, NotificacionFiltro filtro)
        {
            // The result items are MelvanixMensajeExtension values, returned unchanged.
            return await this._apiService.GetRestService<INotificationApiDefinition>().Search(ct, filtro);
        }

        public async Task<OperationResult<bool>> StateUpdateAsync(CancellationToken ct, NotificacionEstadoActualizar model)
        {
            return await this._apiService.GetRestService<INotificationApiDefinition>().StateUpdate(ct, model);
        }

        public async Task<OperationResult<bool>> MarkAllAsReadAsync(CancellationToken ct, int userId)
        {
            return await this._apiService.GetRestService<INotificationApiDefinition>().MarkAllAsRead(ct, userId);
        }

        public async Task<OperationResult<bool>> DeleteNotificationAsync(CancellationToken ct, NotificacionFiltro filtro)
        {
            // Takes the same NotificacionFiltro type as SearchAsync rather than an id, so the
            // filter's contents select what is deleted.
            return await this._apiService.GetRestService<INotificationApiDefinition>().DeleteNotification(ct, filtro);
        }
    }
}
