// Stand-in for Xamarin.Essentials MainThread: there is no UI thread here, so the work runs at once.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => true;

        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
