/*
 * Hosts the Xamarin.Forms app on Android. OnCreate sets up the UI plugins, Forms, Firebase and the
 * status bar, then loads the app built by Startup.Init with an Android device-info registration.
 * It then requests a Firebase messaging token and schedules a periodic notification job. The token
 * comes back through OnSuccess or OnFailure. Notification taps arrive in the launch intent or
 * through OnNewIntent, and both go through ProcessNotificationActions. Permission results are
 * passed to Xamarin.Essentials and also broadcast to Forms subscribers through MessagingCenter.
 */
using Acr.UserDialogs;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using FFImageLoading.Forms.Platform;
using Firebase;
using Firebase.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Android.Gms.Extensions;
using Android.Gms.Tasks;
using RennoVik.App.Droid.Helpers;
using Rg.Plugins.Popup;
using Android.Graphics;
using Plugin.Fingerprint;
using Plugin.CurrentActivity;
using RennoVik.App.Droid.Services;
using Java.Lang;
using RennoVik.App.Services.Notifications.Interfaces;
using Android.Views;
using RennoVik.App.Services;
using RennoVik.App.Domain.Notifications;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AppCenter.Crashes;
using RennoVik.App.Droid.Implementations;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;
using Android.OS.Health;
using RennoVik.App.Droid.Jobs;

namespace RennoVik.App.Droid
{
    [Activity(Label = "RennoVik", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize, ScreenOrientation = ScreenOrientation.Portrait, Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.ActionView, Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }, DataScheme = "https", DataHost = "www.utility.example", DataPathPrefix = "/account", AutoVerify = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity, IOnSuccessListener, IOnFailureListener
    {
        private IDeviceInstallationService _deviceInstallationService;
        private IPushNotificationActionService _notificationActionService;
        // Resolved on first access and then cached. This one comes from DependencyService, while
        // the action service below comes from ServiceContainer.
        private IDeviceInstallationService DeviceInstallationService => _deviceInstallationService ??= DependencyService.Resolve<IDeviceInstallationService>();
        private IPushNotificationActionService NotificationActionService => _notificationActionService ??= ServiceContainer.Resolve<IPushNotificationActionService>();

        private Domain.Configuration.Interfaces.ICurrentConfiguration _currentConfiguration;
        private JobResultReceiver receiver;

        // Read from App.ServiceProvider on first access, which in OnCreate happens only after
        // LoadApplication.
        private Domain.Configuration.Interfaces.ICurrentConfiguration CurrentConfiguration => _currentConfiguration ??= App.ServiceProvider.GetService<Domain.Configuration.Interfaces.ICurrentConfiguration>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both layout resources are assigned before base.OnCreate so the Forms activity can
            // use them when it builds its toolbar and tabs.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            
            // The fingerprint plugin gets this activity from the closure whenever it needs one.
            CrossFingerprint.SetCurrentActivityResolver(() => this);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // Must exist before ConfigureBackgroundJob registers it for broadcasts at the end of
            // OnCreate.
            receiver = new JobResultReceiver(this);
            
            Popup.Init(this);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            FormsMaterial.Init(this, savedInstanceState);

            
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            UserDialogs.Init(this);

            Xamarin.Forms.Platform.Android.AppLinks.AndroidAppLinks.Init(this);
            
            Xamarin.Auth.CustomTabsConfiguration.CustomTabsClosingMessage = null;

            CachedImageRenderer.Init(true);

            // A "Shutdown" message from shared code closes this activity through OnShutdown.
            MessagingCenter.Subscribe<Domain.Common.GenericMessage>(this, "Shutdown", OnShutdown);

            // Firebase is initialized here, before the FirebaseMessaging.Instance call further
            // down.
            FirebaseApp.InitializeApp(this);

            // SetStatusBarColor exists only from API 21, hence the version guard.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Window.SetStatusBarColor(new Android.Graphics.Color(31, 30, 36));
            }

            int alertDialogCustom = Resource.Style.AlertDialogCustom;
            // Stores the style's resource id under "alertDialogCustom" so code outside this
            // project can read it from Preferences.
            Preferences.Set("alertDialogCustom", alertDialogCustom);

            LoadApplication(Startup.Init(ConfigureServices));

            Framework.Helpers.BoostrapHelper.Begin(() => new DeviceInstallationService(), CurrentConfiguration);

            
            if (DeviceInstallationService.NotificationsSupported)
            {
                // The token arrives asynchronously. It is delivered to OnSuccess on success and to
                // OnFailure on error.
                FirebaseMessaging.Instance.GetToken().AddOnSuccessListener(this).AddOnFailureListener(this);
            }
             
            ProcessNotificationActions(Intent);
            ConfigureBackgroundJob();
        }

        // Acts only when the extras contain "notificationId". Any exception is reported to App
        // Center instead of escaping into activity startup.
        private void ProcessNotificationActions (Intent intent)
        {
            try
            {
                if (intent.Extras != null && intent.Extras.ContainsKey("notificationId"))
                {
                    var notificationId = intent.GetStringExtra("notificationId");
                    var action = new PushAction
                    {
                        NotificacionId = notificationId
                    };

                    App.HandleNotificationAction(action);
                }
            } catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        private void OnShutdown(Domain.Common.GenericMessage obj)
        {
            Finish();
        }

        private void ConfigureServices(HostBuilderContext ctx, IServiceCollection services)
        {
            services.AddSingleton<Framework.Abstractions.IDeviceInfo, AndroidDeviceInfo>();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Assumes permissions and grantResults are parallel arrays. Dictionary.Add throws if
            // the same permission name appears twice.
            var dictionary = new Dictionary<string, int>();

            for (var i = 0; i < permissions.Length; i++)
            {
                dictionary.Add(permissions[i], (int)grantResults[i]);
            }

            // On Android 13 and later, a WriteExternalStorage entry is forced to Granted in
            // grantResults. Xamarin.Essentials therefore sees it as granted. The dictionary was
            // filled first, so it keeps the value Android reported.
            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13)
            {
                var permission = permissions.FirstOrDefault(x => x == Android.Manifest.Permission.WriteExternalStorage);
                if (permission != null)
                {
                    var indexOf = permissions.ToList().IndexOf(permission);
                    grantResults[indexOf] = Permission.Granted;
                }
            }

            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Subscribers receive the permission-name-to-result map, with each result cast to its
            // int value.
            MessagingCenter.Send(new Domain.Common.GenericMessage(), "RequestPermissionsResult", dictionary);
        }
        private void ConfigureBackgroundJob()
        {
            // The same receiver listens for two actions: "UpdatedNotificationCount" is registered
            // on the base context, and "JobCompleteAction" on the activity.
            BaseContext.RegisterReceiver(receiver, new IntentFilter("UpdatedNotificationCount"));

            IntentFilter filter = new IntentFilter();
            filter.AddAction("JobCompleteAction");
            RegisterReceiver(receiver, filter);


            // Job id 110 is used both to check for an existing job and to build a new one. This
            // keeps repeated launches from scheduling a second copy.
            var isRunning = ServiceHelper.IsJobServiceOn(this, 110);
            if (!isRunning)
            {
                var builder = JobSchedulerHelpers.CreateJobBuilderUsingJobId<RequestNotificationsJob>(this, 110);
                // 15 * 60 * 1000 = 900000 ms, or 15 minutes, which is the shortest period
                // Android's JobScheduler allows.
                builder.SetPeriodic(15 * 60 * 1000);
                builder.SetRequiredNetworkType(NetworkType.Any);

                var jobInfo = builder.Build();
                var jobService = (JobScheduler)GetSystemService(JobSchedulerService);
                var result = jobService.Schedule(jobInfo);
            }
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // The token is stored first, so the "RegisterDeviceForNotifications" message is sent
            // only after it is available.
            DeviceInstallationService.Token = result.ToString();
            MessagingCenter.Send(new Domain.Common.GenericMessage(), "RegisterDeviceForNotifications");
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            Crashes.TrackError(e);
        }

        // Called when the running activity receives a new intent, such as a notification tap. The
        // intent parameter is processed directly instead of the Intent property.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            
            ProcessNotificationActions(intent);
        }
    }
}
