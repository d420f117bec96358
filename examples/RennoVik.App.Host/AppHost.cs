using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Http;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Framework.Abstractions;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.UI.Loading.Views;
using Xamarin.Forms;

namespace RennoVik.App.Host
{
    /// <summary>The Android head's part of the start (MainActivity.OnCreate), on the stand-ins.</summary>
    public static class AppHost
    {
        /// <summary>Starts the app as a phone does, on its main thread (<see cref="MainThread"/>). <paramref name="apiUrl"/>, when given, takes the place of the
        /// ApiUrl setting of RennoVik.App.appsettings.json (e.g. an API stand-in on a free loopback port).</summary>
        public static App Start(string apiUrl = null)
        {
            if (!MainThread.Instance.IsCurrent)
            {
                App started = null;
                MainThread.Instance.Send(_ => started = Start(apiUrl), null);
                return started;
            }

            Forms.Init();

            var app = Startup.Init((ctx, services) => ConfigureServices(services, apiUrl));

            BoostrapHelper.Begin(() => new HostDeviceInstallationService(), App.ServiceProvider.GetService<ICurrentConfiguration>());

            Forms.LoadApplication(app);
            return app;
        }

        // What MainActivity.ConfigureServices registers, plus the address of the API when one is given.
        static void ConfigureServices(IServiceCollection services, string apiUrl)
        {
            services.AddSingleton<IDeviceInfo, HostDeviceInfo>();
            services.AddHttpClient("AguasClient").AddHttpMessageHandler(() => new PhoneNetwork());

            if (apiUrl != null)
            {
                // before the app's first request: "AguasClient" takes its BaseAddress from the ApiUrl setting
                services.AddOptions<HttpClientFactoryOptions>("AguasClient")
                    .PostConfigure<ICurrentConfiguration>((_, configuration) => configuration.ApiUrl = apiUrl);
            }
        }

        /// <summary>The phone's network answers on its own threads, so an answer never comes back inside the call that sent
        /// the request (a loopback API stand-in can answer that fast: the app's step after the call would then run before
        /// the rest of the tap that made it, e.g. ConfirmPopup closing the ResultPopup its confirm just opened).</summary>
        sealed class PhoneNetwork : DelegatingHandler
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                await Task.Yield();
                return await base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>Waits until the start leaves the LoadingPage, and returns the page then shown.</summary>
        public static async Task<Page> WaitForStartAsync(TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < timeout)
            {
                var shown = Application.Current?.ShownPage;
                if (shown != null && !(shown is LoadingPage) && !(Application.Current.MainPage is LoadingPage))
                {
                    return shown;
                }
                await Task.Delay(50);
            }
            throw new TimeoutException("The app is still on LoadingPage after " + timeout);
        }

        /// <summary>The shown page, with the shell and route it sits in, e.g. "AppShell //main/userhome UserHomePage".</summary>
        public static string Describe(Page page)
        {
            var main = Application.Current.MainPage;
            if (main is Shell shell)
            {
                return $"{shell.GetType().Name} {shell.CurrentState?.Location} {page.GetType().Name}";
            }
            return main is NavigationPage ? $"NavigationPage {page.GetType().Name}" : page.GetType().Name;
        }
    }
}
