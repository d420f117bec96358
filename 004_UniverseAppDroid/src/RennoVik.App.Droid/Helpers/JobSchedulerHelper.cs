/*
 * Extension method that makes a JobInfo.Builder for a job id bound to JobService type T. It turns
 * the C# type into its Java class so Android can find the service.
 */
using Android.App.Job;
using Android.Content;
using Java.Lang;

namespace RennoVik.App.Droid.Helpers
{
    public static class JobSchedulerHelpers
    {
        public static JobInfo.Builder CreateJobBuilderUsingJobId<T>(this Context context, int jobId) where T : JobService
        {
            var jobServiceClass = Class.FromType(typeof(T));
            var javaComponent = new ComponentName(context, jobServiceClass);
            return new JobInfo.Builder(jobId, javaComponent);
        }
    }
}
