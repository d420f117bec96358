/*
 * Asks Android system services about the app's background work: whether a service class is
 * running, whether a job id is pending in JobScheduler, and that job's JobInfo. Each call fetches
 * the system service again, and the methods share no state.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using Java.Lang;
using System;
using System.Linq;

namespace RennoVik.App.Droid.Helpers
{
    public static class ServiceHelper
    {
        public static bool IsMyServiceRunning(System.Type cls, Context context)
        {
            ActivityManager manager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            // Integer.MaxValue asks for every running service, and each one is matched by exact
            // string equality against the Java canonical name of cls.
            foreach (ActivityManager.RunningServiceInfo service in manager.GetRunningServices(Integer.MaxValue))
            {
                if (service.Service.ClassName.Equals(Class.FromType(cls).CanonicalName))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsJobServiceOn(Context context, int jobId)
        {
            var JobSchedulerInstance = context.GetSystemService(Context.JobSchedulerService) as JobScheduler;
            bool hasBeenScheduled = false;

            // A job counts as on only while JobScheduler still lists it as pending for this app.
            foreach (JobInfo jobInfo in JobSchedulerInstance.AllPendingJobs)
            {
                if (jobInfo.Id == jobId)
                {
                    hasBeenScheduled = true;
                    break;
                }
            }

            return hasBeenScheduled;
        }

        public static JobInfo GetJobInfo(Context context, int jobId)
        {
            var JobSchedulerInstance = context.GetSystemService(Context.JobSchedulerService) as JobScheduler;
            // Gives null when no pending job has jobId.
            return JobSchedulerInstance.AllPendingJobs.FirstOrDefault(j => j.Id == jobId);
        }
    }
}
