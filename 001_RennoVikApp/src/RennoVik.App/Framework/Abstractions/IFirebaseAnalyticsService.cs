/*
 * Analytics contract with three LogEvent overloads (no parameter, one string parameter, or a
 * dictionary of them) and a user id setter.
 */
using System.Collections.Generic;

namespace RennoVik.App.Framework.Abstractions
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void SetUserId(string userId);
    }
}
