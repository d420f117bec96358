/*
 * Loads notifications, optionally for one user, and returns them newest first by Fecha. When a
 * user is given and the list is non-empty, it also marks that user's notifications as Notificado
 * through the repository. If that update succeeds, it broadcasts the unread count under
 * "UpdateNotificationCountBell". Cancellation returns null; other exceptions go to the custom
 * logger's HandleLogError, whose result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Common;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using BRILATIA.Framework.Libreria.Comun;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.Notification
{
    public class SearchNotifications
    {
        #region Attributes

        private INotificationRepository _notificationRepository = null;
        private ICustomLogger _customLogger = null;
        private IAccountRepository _accountRepository;
        #endregion

        #region Constructors

        public SearchNotifications(INotificationRepository notificationRepository, ICustomLogger customLogger, IAccountRepository accountRepository)
        {
            _notificationRepository = notificationRepository;
            _customLogger = customLogger;
            _accountRepository = accountRepository;
        }

        #endregion

        #region Actions

        /// <summary>
        /// With user left null, the search runs with an empty filter, and the state update and bell
        /// message are skipped.
        /// </summary>
        public async Task<OperationResult<List<MelvanixMensajeExtension>>> Invoke(CancellationToken ct, User user = null)
        {

            try
            {
                var filtro = new NotificacionFiltro();
                if (user != null)
                {
                    filtro.UsuarioId = user.UserId;
                }

                var result = await _notificationRepository.SearchAsync(ct, filtro);               
                if (user != null && result != null && result.IsSuccess && result.Data != null && result.Data.Any())
                {
                    var filtroIn = new NotificacionEstadoActualizar()
                    {
                        Notificado = true,
                        UsuarioId = user.UserId
                    };
                    // The state update is awaited before counting; a failed or false update skips
                    // the count and the message, but the search result is still returned.
                    var response = await _notificationRepository.StateUpdateAsync(ct, filtroIn);
                    if (response != null && response.IsSuccess && response.Data)
                    {
                        // Only entries whose Leido equals false are counted; with Leido false,
                        // false and true the count is 2.
                        var cant = result.Data.Where(x => x.Leido == false).Count();
                        // The cached user's bell is written back only when nothing is unread. For
                        // a count above zero the user is left as it is, and only the message below
                        // carries the number.
                        if (cant == 0)
                        {
                            user.NotificationBell = 0;
                            _accountRepository.ActualUser = user;
                        }
                        
                        MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountBell", cant);
                    }
                }
                // Sorting happens last, after any count, and whether or not a user was given; a
                // null result or null Data is returned unsorted.
                if (result?.Data != null) result.Data = result.Data.OrderByDescending(x => x.Fecha).ToList();
                return result;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return await _customLogger.HandleLogError<OperationResult<List<MelvanixMensajeExtension>>>(ex);
            }           
        }

        #endregion
    }
}
