using System;
using System.Reflection;
using System.Threading;
using RennoVik.App.Host;
using Xunit.Sdk;

[assembly: RennoVik.App.Tests.OnMainThread]

namespace RennoVik.App.Tests
{
    /// <summary>Each test acts as the phone's user, on the app's main thread: what the test awaits comes back to that
    /// thread, so its taps and reads of the screen come between the app's own steps, not beside them on another thread.</summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class OnMainThreadAttribute : BeforeAfterTestAttribute
    {
        /// <summary>
        /// The context found before the test. After puts it back, so later work on xUnit's thread
        /// does not post to MainThread.
        /// </summary>
        SynchronizationContext _before;

        public override void Before(MethodInfo methodUnderTest)
        {
            _before = SynchronizationContext.Current;
            // It is set before the test body runs, so the body's first await already captures the
            // main thread.
            SynchronizationContext.SetSynchronizationContext(MainThread.Instance);
        }

        public override void After(MethodInfo methodUnderTest) => SynchronizationContext.SetSynchronizationContext(_before);
    }
}
