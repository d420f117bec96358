/*
 * Counts a user's unread notifications, stores that count on the user as NotificationBell and
 * saves the user back as the account repository's ActualUser. The count is returned only when the
 * search succeeds with non-null Data. A null or unsuccessful response, a cancellation, or any
 * other exception (reported to App Center Crashes) returns null, and in those cases the user is
 * left untouched.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Common;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.Notification
{
    public class GetNotifications
    {
        #region Attributes

        private INotificationRepository _notificationRepository = null;
        private IAccountRepository _accountRepository;
        #endregion

        #region Constructors

        public GetNotifications(INotificationRepository notificationRepository, IAccountRepository accountRepository)
        {
            _notificationRepository = notificationRepository;
            _accountRepository = accountRepository;
        }

        #endregion

        #region Actions

        /// <summary>
        /// An empty but non-null Data list is a success here: it returns 0 and sets the bell to 0.
        /// </summary>
        public async Task<int?> Invoke(CancellationToken ct, User user)
        {

            try
            {
                // The filter sets only UsuarioId, so a null user throws here and ends in the
                // general catch with a null result.
                NotificacionFiltro filtro = new NotificacionFiltro { UsuarioId = user.UserId };

                var response = await _notificationRepository.SearchAsync(ct, filtro);
                if (response != null && response.IsSuccess && response.Data != null)
                {   
                    // GetValueOrDefault makes a missing Leido count as unread: entries with Leido
                    // true, false and no value give a count of 2.
                    int cant = response.Data.Count(n => !n.Leido.GetValueOrDefault());
                    user.NotificationBell = cant;
                    _accountRepository.ActualUser = user;
                    return cant;
                }
                else
                {
                    return null;
                }                               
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
