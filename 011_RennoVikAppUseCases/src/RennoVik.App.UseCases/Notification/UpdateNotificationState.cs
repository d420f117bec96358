/*
 * Forwards a NotificacionEstadoActualizar to the notification repository's StateUpdateAsync and
 * returns its result. Unlike the other notification cases here, failure never yields null.
 * Cancellation and any other exception both return a new OperationResult with IsSuccess false, the
 * latter after the exception is reported to App Center Crashes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;

namespace RennoVik.App.UseCases.Notification
{
    public class UpdateNotificationState
    {
        #region Attributes

        private INotificationRepository _notificationRepository = null;
        private IAccountRepository _accountRepository;

        #endregion

        #region Constructors

        public UpdateNotificationState(INotificationRepository notificationRepository, IAccountRepository accountRepository)
        {
            _notificationRepository = notificationRepository;
            _accountRepository = accountRepository;
        }

        #endregion

        #region Actions

        /// <summary>
        /// A null returned by the repository itself is passed through, so a non-null result is
        /// guaranteed only on the two failure paths.
        /// </summary>
        public async Task<OperationResult<bool>> Invoke(CancellationToken ct, NotificacionEstadoActualizar model)
        {

            try
            {
                return await _notificationRepository.StateUpdateAsync(ct, model);                
            }
            catch (TaskCanceledException)
            {
                return new OperationResult<bool>() { IsSuccess = false };
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);                
                return new OperationResult<bool>() { IsSuccess = false};
            }
        }

        #endregion
    }
}
