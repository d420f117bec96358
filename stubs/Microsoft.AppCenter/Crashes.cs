// Stand-in for Microsoft.AppCenter.Crashes: errors are not sent anywhere; each tracked error is kept in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        private static readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();

        /// <summary>Errors the app reported, oldest first.</summary>
        public static IReadOnlyList<Exception> TrackedErrors => Errors.ToArray();

        public static void TrackError(Exception exception)
        {
            // Kept in memory, never sent.
            Errors.Enqueue(exception);
        }
    }
}
