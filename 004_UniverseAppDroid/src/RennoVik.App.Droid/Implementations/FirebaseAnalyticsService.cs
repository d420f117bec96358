/*
 * Sends analytics events and the user id to Firebase Analytics for shared code. Every event
 * overload leads into the dictionary version, which copies each string pair into an Android
 * Bundle. The Firebase instance is looked up from the current activity's application context on
 * each call.
 */
using RennoVik.App.Framework.Abstractions;
using Android.OS;
using Firebase.Analytics;
using Plugin.CurrentActivity;
using System.Collections.Generic;

namespace RennoVik.App.Droid.Implementations
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        public FirebaseAnalyticsService()
        {

        }

        public void LogEvent(string eventId)
        {
            LogEvent(eventId, null);
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            // A single parameter becomes a one-entry dictionary.
            LogEvent(eventId, new Dictionary<string, string>() { { paramName, value } });
        }

        public void SetUserId(string userId)
        {
            var analytics = FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext);
            analytics.SetUserId(userId);
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            var analytics = FirebaseAnalytics.GetInstance(CrossCurrentActivity.Current.AppContext);
            // A null dictionary logs the event without parameters. An empty one sends an empty
            // bundle.
            if (parameters == null)
            {
                analytics.LogEvent(eventId, null);
                return;
            }
            var bundle = new Bundle();
            foreach (var kv in parameters)
            {
                bundle.PutString(kv.Key, kv.Value);
            }

            analytics.LogEvent(eventId, bundle);
        }
    }
}
