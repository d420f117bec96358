/*
 * Gives each test a fresh service collection with the app's core registrations, and routes every
 * call on the named HTTP client into a RecordingHandler that answers from a queue. The constructor
 * clears secure storage, the stored "user" setting and the blob cache, and turns the network on,
 * so state from an earlier test does not carry over. Parallel runs are turned off for the assembly
 * because those stores are static. Tests queue answers on Api, resolve types with Get or Service,
 * then read Api.Requests and Dialogs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Akavache;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Plugin.Settings;
using RennoVik.App.Data.Account;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Common;
using RennoVik.App.Data.Common.Interfaces;
using RennoVik.App.Data.Notification;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Domain.Configuration;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services.Account;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.App.Services.Common;
using RennoVik.App.Services.Common.Interfaces;
using RennoVik.App.Services.Helpers;
using RennoVik.App.Services.MyUnits;
using RennoVik.App.Services.MyUnits.Interfaces;
using RennoVik.App.Services.Notifications;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.App.Services.ServicesStatus;
using RennoVik.App.Services.ServicesStatus.Interfaces;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.Services;
using RennoVik.App.UseCases.Base;
using RennoVik.App.UseCases.Base.Interface;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Core.Tests
{
    /// <summary>
    /// The app's core joined as Startup joins it (same registrations), with the phone's stand-ins reset
    /// and the API's HTTP answered by <see cref="Api"/>.
    /// </summary>
    public abstract class Core
    {
        /// <summary>
        /// Set as the primary handler of every "AguasClient" the providers build, so answers queued
        /// here are used in call order across all services in a test.
        /// </summary>
        protected readonly RecordingHandler Api = new RecordingHandler();
        /// <summary>
        /// Registered as a single instance, so tests can read the alerts any resolved service
        /// raised.
        /// </summary>
        protected readonly UserDialogs Dialogs = new UserDialogs();
        protected readonly ServiceCollection Services = new ServiceCollection();

        protected Core()
        {
            SecureStorage.RemoveAll();
            CrossSettings.Current.Remove("user");
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            // A new in-memory cache for each test, so cached answers such as phone types start out
            // empty.
            BlobCache.LocalMachine = new InMemoryBlobCache();

            // Requests on the named client go to Api instead of the network, so only their method,
            // path and query matter to the tests.
            var configuration = new CurrentConfiguration { ApiUrl = "http://127.0.0.1:9/", ApiVersion = "1", ClientId = "app", ClientSecret = "secret", Scope = "api" };
            Services.AddSingleton<ICurrentConfiguration>(configuration);
            Services.AddHttpClient("AguasClient", c => c.BaseAddress = new Uri(configuration.ApiUrl))
                    .ConfigurePrimaryHttpMessageHandler(() => Api);
            Services.AddTransient<IAuthenticatedService, AuthenticatedService>();
            Services.AddSingleton<IUserDialogs>(Dialogs);
            Services.AddTransient<ISecureStorageService, SecureStorageService>();
            Services.AddTransient<IAccountService, AccountService>();
            Services.AddTransient<IAccountRepository, AccountRepository>();
            Services.AddTransient<INotificationService, NotificationService>();
            Services.AddTransient<INotificationRepository, NotificationRepository>();
            Services.AddTransient<ICommonService, CommonService>();
            Services.AddTransient<IMyUnitsService, MyUnitsService>();
            Services.AddTransient<IServicesStatusService, ServicesStatusService>();
            Services.AddTransient<ICommonRepository, CommonRepository>();
            Services.AddTransient<ICustomLogger, CustomLogger>();
        }

        /// <summary>
        /// Builds a new provider on each call and resolves only what is registered here. It is
        /// public so the static call table in ServicesTests can reach it through a Core reference.
        /// </summary>
        public T Service<T>() where T : class => Services.BuildServiceProvider().GetRequiredService<T>();

        /// <summary>
        /// TryAddTransient registers the concrete T only if it is not yet registered. Use-case
        /// classes then resolve with their dependencies injected, and an interface that is already
        /// registered keeps its mapping.
        /// </summary>
        protected T Get<T>() where T : class
        {
            Services.TryAddTransient<T>();
            return Services.BuildServiceProvider().GetRequiredService<T>();
        }
    }

    /// <summary>Answers each API request with the JSON queued for it, and keeps what was asked.</summary>
    public class RecordingHandler : HttpMessageHandler
    {
        /// <summary>
        /// First in, first out: the n-th request gets the n-th queued answer.
        /// </summary>
        private readonly Queue<string> _answers = new Queue<string>();

        public List<(string Request, string Body)> Requests { get; } = new List<(string, string)>();

        public void Answer(string json) => _answers.Enqueue(json);

        /// <summary>
        /// Reads the body before recording, then records "METHOD path?query", for example "POST
        /// /api/notification/search". When the queue is empty it returns 404, so an unexpected
        /// extra call fails instead of getting a success.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            Requests.Add(($"{request.Method} {request.RequestUri.PathAndQuery}", body));
            return _answers.Count == 0
                ? new HttpResponseMessage(HttpStatusCode.NotFound)
                : new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(_answers.Dequeue(), System.Text.Encoding.UTF8, "application/json") };
        }
    }
}
