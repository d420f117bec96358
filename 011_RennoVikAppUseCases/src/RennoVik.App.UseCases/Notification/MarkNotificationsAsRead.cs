/*
 * Asks the notification repository to mark all of a user's notifications as read. Once the
 * response reports success with a true Data flag, it resets the cached ActualUser's
 * NotificationBell to 0 and broadcasts 0 through Xamarin.Forms MessagingCenter under
 * "UpdateNotificationCountBell". Nothing is returned; cancellation is swallowed and other
 * exceptions are reported to App Center Crashes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Domain.Common;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.Notification
{
    public class MarkNotificationsAsRead
    {
        #region Attributes

        private INotificationRepository _notificationRepository = null;
        private IAccountRepository _accountRepository;
        #endregion

        #region Constructors

        public MarkNotificationsAsRead(INotificationRepository notificationRepository, IAccountRepository accountRepository)
        {
            _notificationRepository = notificationRepository;
            _accountRepository = accountRepository;
        }

        #endregion

        #region Actions

        public async Task Invoke(CancellationToken ct, int userId)
        {

            try
            {
                var response = await _notificationRepository.MarkAllAsReadAsync(ct, userId);
                if (response != null && response.IsSuccess && response.Data)
                {
                    // The bell is cleared on the repository's ActualUser, not on the user behind
                    // userId; if ActualUser is null the next line throws and the general catch
                    // reports it.
                    var user = _accountRepository.ActualUser;
                    user.NotificationBell = 0;
                    _accountRepository.ActualUser = user;
                    MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountBell", 0);
                }
            }
            catch (TaskCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);                
            }
        }

        #endregion
    }
}
