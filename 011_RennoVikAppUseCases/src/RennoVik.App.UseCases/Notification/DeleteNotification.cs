/*
 * Deletes notifications matching a NotificacionFiltro through the notification repository and
 * returns the repository's result. Cancellation and any other failure both return null, the latter
 * after the exception is reported to App Center Crashes, so null alone does not tell the caller
 * which of the two happened.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Domain.Common;
using RennoVik.Core.Entities.Filters;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;

namespace RennoVik.App.UseCases.Notification
{
    public class DeleteNotification
    {
        #region Attributes

        private INotificationRepository _notificationRepository = null;

        #endregion

        #region Constructors

        public DeleteNotification(INotificationRepository notificationRepository)
        {
            _notificationRepository = notificationRepository;
        }

        #endregion

        #region Actions

        public async Task<OperationResult<bool>> Invoke(CancellationToken ct, NotificacionFiltro filtro)
        {

            try
            {
                // The filter reaches the repository unchanged; no field is checked or filled in
                // here.
                var parameters = filtro;

                var response = await _notificationRepository.DeleteNotification(ct, parameters);

                return response;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        #endregion
    }
}
