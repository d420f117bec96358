/*
 * Takes a broadcast carrying an "UpdatedNotificationCount" extra and passes that integer on
 * through Xamarin.Forms MessagingCenter as "UpdateNotificationCountBell". Shared UI code can then
 * refresh the count without touching Android types.
 */
using Android.Content;
using RennoVik.App.Domain.Common;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;

namespace RennoVik.App.Droid.Helpers
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class JobResultReceiver : BroadcastReceiver
    {
        public Context _context { get; set; }

        public JobResultReceiver()
        {

        }

        public JobResultReceiver(Context context)
        {
            _context = context;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            if (context != null)
                try
                {
                    // A missing extra gives 0. A null Extras bundle throws, and the catch below
                    // swallows that.
                    var updatedCount = intent.Extras.GetInt("UpdatedNotificationCount", 0);
                    MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountBell", updatedCount);
                }
                catch (Exception ex)
                {

                }
        }
    }
}
