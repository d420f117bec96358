/*
 * Launcher activity shown with the splash theme. On resume it starts MainActivity, passes on the
 * launch intent's extras and finishes, and NoHistory keeps it out of the back stack.
 */
namespace RennoVik.App.Droid
{
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using AndroidX.AppCompat.App;

    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, Exported = true)]
    public class SplashActivity : AppCompatActivity
    {
        /// <summary>
        /// This overload is called only for activities that persist across reboots. Normal launches
        /// use the base one-argument OnCreate.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity));
            // Copies the launch intent's extras so MainActivity receives what the launcher or
            // system sent.
            intent.PutExtras(Intent);
            StartActivity(intent);
            Finish();
        }

        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);
        }
    }
}
