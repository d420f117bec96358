/*
 * Gives view models a shared telemetry entry point: Beat takes a view model and a control name,
 * PageBeat takes a page name, and FirebaseService exposes the platform analytics implementation.
 */
using RennoVik.App.UI.Base.ViewModels;
using Microsoft.AppCenter.Analytics;
using RennoVik.App.Framework.Abstractions;
using Xamarin.Forms;

namespace RennoVik.App.Framework.Helpers
{
    public static class TelemetryHelper
    {
        private static IFirebaseAnalyticsService _firebaseService;

        public static IFirebaseAnalyticsService FirebaseService
        {
            get
            {
                // Resolved from DependencyService on first access and then cached; if the lookup
                // returns null, it is tried again on the next access.
                if (_firebaseService == null)
                    _firebaseService = DependencyService.Get<IFirebaseAnalyticsService>();

                return _firebaseService;
            }
        }

        public static void Beat(BaseViewModel baseViewModel, string paramName, string value = null)
        {
        }

        public static void PageBeat(string page)
        {
        }
    }
}
