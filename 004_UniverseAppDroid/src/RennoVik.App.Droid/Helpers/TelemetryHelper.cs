/*
 * Sends analytics events through a Firebase analytics service that is resolved once, on first use,
 * and names each event after the calling view model's telemetry view name.
 */
using RennoVik.App.Framework.Abstractions;
using RennoVik.App.UI.Base.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace RennoVik.App.Droid.Helpers
{
    public static class TelemetryHelper
    {
        private static IFirebaseAnalyticsService _firebaseService;

        public static IFirebaseAnalyticsService FirebaseService
        {
            get
            {
                // The service is fetched from App.ServiceProvider on first access and cached. If
                // that returns null, the lookup runs again on the next access.
                if (_firebaseService is null)
                {
                    _firebaseService = App.ServiceProvider.GetService<IFirebaseAnalyticsService>();
                }

                return _firebaseService;
            }
        }

        public static void Beat(BaseViewModel baseViewModel, string paramName, string value) => FirebaseService.LogEvent(baseViewModel.ViewNameTelemetry, paramName, value);
    }
}
