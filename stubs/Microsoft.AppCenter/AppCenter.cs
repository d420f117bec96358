// Stand-in for Microsoft.AppCenter's AppCenter and Analytics: nothing is sent; Start records the services asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>The services the app started, by type.</summary>
        public static IReadOnlyList<Type> StartedServices { get; private set; } = Array.Empty<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            // Records services only; nothing is started.
            StartedServices = StartedServices.Union(services).ToArray();
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}
