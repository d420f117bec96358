/*
 * Refit interface for the user's notifications: search by filter, update a notification's state,
 * mark all as read and delete. The same NotificacionFiltro type drives both search and delete.
 */
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface INotificationApiDefinition
    {
        [Post("/api/notification/search")]
        Task<OperationResult<List<MelvanixMensajeExtension>>> Search(CancellationToken ct, NotificacionFiltro filtro);

        [Post("/api/notification/state/update")]
        Task<OperationResult<bool>> StateUpdate(CancellationToken ct, NotificacionEstadoActualizar model);

        /// <summary>
        /// userId goes only into the route, so this POST has no request model; the answer is a bool
        /// inside an OperationResult.
        /// </summary>
        [Post("/api/notification/{userId}/markallasread")]
        Task<OperationResult<bool>> MarkAllAsRead(CancellationToken ct, int userId);

        [Post("/api/notification/delete")]
        Task<OperationResult<bool>> DeleteNotification(CancellationToken ct ,NotificacionFiltro filtro);
    }
}
