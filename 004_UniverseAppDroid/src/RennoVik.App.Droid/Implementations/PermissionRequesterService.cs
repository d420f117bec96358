/*
 * Checks and requests two runtime permissions, reading media images and posting notifications,
 * against the activity now in front. The check methods return true only when the permission is
 * granted. The request methods show the system prompt and return at once; the user's answer comes
 * through the activity's permission-result callback with request code 1.
 */
using Android;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using RennoVik.App.Framework.Abstractions;
using Plugin.CurrentActivity;

namespace RennoVik.App.Droid.Implementations
{
    public class PermissionRequesterService : IPermissionRequesterService
    {
        public bool CheckReadMediaImages()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            return ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Granted;
        }

        public void RequestReadMediaImages()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.ReadMediaImages }, 1);
        }

        public bool CheckPostNotifications()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            return ContextCompat.CheckSelfPermission(activity, Manifest.Permission.PostNotifications) == Android.Content.PM.Permission.Granted;
        }

        public void RequestPostNotifications()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.PostNotifications }, 1);
        }
    }
}
