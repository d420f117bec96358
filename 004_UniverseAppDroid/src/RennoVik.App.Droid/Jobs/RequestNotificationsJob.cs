/*
 * JobScheduler service that fetches notifications through the shared INotificationJob. It
 * broadcasts the resulting count as "JobCompleteAction" with an "UpdatedNotificationCount" extra,
 * which JobResultReceiver relays to the UI. The work runs on a thread-pool task so that OnStartJob
 * returns quickly.
 */
using Android.App.Job;
using Android.Content;
using RennoVik.App.Framework.Jobs.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.Droid.Jobs
{
    //more details about jobscheduler Visit This Link https://developer.android.com/reference/android/app/job/JobScheduler
    [Android.App.Service(Name = "com.rennovik.app.android.jobscheduler.RequestNotificationsJob", Permission = "android.permission.BIND_JOB_SERVICE")]
    public class RequestNotificationsJob : JobService
    {
        public override bool OnStartJob(JobParameters jobParams)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    // Without internet access the fetch is skipped and the job just finishes.
                    var current = Connectivity.NetworkAccess;

                    if (current == NetworkAccess.Internet)
                    {
                        var jobScheduler = App.ServiceProvider.GetService<INotificationJob>();
                        var count = await jobScheduler.RequestNotifications();
                        if (count != null)
                        {
                            Intent messageIntent = new Intent("JobCompleteAction");
                            messageIntent.PutExtra("UpdatedNotificationCount", (int)count);
                            BaseContext.SendBroadcast(messageIntent);
                        }
                    }
                }
                catch (System.Exception ex)
                {

                }
                // Reached on the success, skipped and error paths alike, so the system learns the
                // job is done. False asks for no retry.
                JobFinished(jobParams, false);
            });
            // True tells the system the work goes on in the background until JobFinished is
            // called.
            return true;
        }

        public override bool OnStopJob(JobParameters jobParams)
        {
            return false; // No Reschedule
        }
    }
}
