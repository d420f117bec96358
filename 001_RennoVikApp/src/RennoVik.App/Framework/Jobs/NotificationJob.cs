/*
 * Fetches the current user's notifications through GetNotifications and returns the count it
 * reports. It returns null both when no user is signed in and when the fetch throws. In the throw
 * case the exception goes to App Center Crashes and is not rethrown, so callers cannot tell the
 * two cases apart.
 */
using RennoVik.App.Framework.Jobs.Interfaces;
using RennoVik.App.UseCases.Notification;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Framework.Jobs
{
    public class NotificationJob : INotificationJob
    {
        private GetNotifications _getNotifications;

        public NotificationJob(GetNotifications getNotifications)
        {
            _getNotifications = getNotifications;
        }

        public async Task<int?> RequestNotifications()
        {
            try
            {
                if (App.ActualUser != null)
                {
                    var cancelToken = new CancellationTokenSource();
                    var resultCount = await _getNotifications.Invoke(cancelToken.Token, App.ActualUser);
                    return resultCount;
                }

                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
    }
}
