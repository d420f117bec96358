/*
 * Builds the app's dependency-injection host and returns the App instance resolved from it. Init
 * creates a generic host whose content root is the device's app-data directory, lets the platform
 * callback register its services, then registers the shared ones, and adds console logging. The
 * shared registration reads settings from an embedded JSON resource, keeps them as a singleton,
 * points a named HTTP client at the configured API address, and then registers services,
 * repositories, use cases and view models. Most registrations are transient, so each resolution
 * builds a new object; App, the configuration and the dialog service are singletons. The built
 * provider is stored on App before App itself is resolved.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Acr.UserDialogs;
using RennoVik.App.Data.Account;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Base;
using RennoVik.App.Data.Claim;
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Data.Common;
using RennoVik.App.Data.Common.Interfaces;
using RennoVik.App.Data.Invoice;
using RennoVik.App.Data.Invoice.Interface;
using RennoVik.App.Data.MyUnits;
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.Data.Notification;
using RennoVik.App.Data.Notification.Interfaces;
using RennoVik.App.Data.OutOfService;
using RennoVik.App.Data.OutOfService.Interfaces;
using RennoVik.App.Data.ServicesStatus;
using RennoVik.App.Data.ServicesStatus.Interfaces;
using RennoVik.App.Data.ShoppingCart;
using RennoVik.App.Data.ShoppingCart.Interfaces;
using RennoVik.App.Data.Terms;
using RennoVik.App.Data.Terms.Interfaces;
using RennoVik.App.Domain.Configuration;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Framework.Jobs;
using RennoVik.App.Framework.Jobs.Interfaces;
using RennoVik.App.Services.Account;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.App.Services.Claim;
using RennoVik.App.Services.Claim.Interfaces;
using RennoVik.App.Services.Common;
using RennoVik.App.Services.Common.Interfaces;
using RennoVik.App.Services.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.Invoice;
using RennoVik.App.Services.Invoice.Interfaces;
using RennoVik.App.Services.MyUnits;
using RennoVik.App.Services.MyUnits.Interfaces;
using RennoVik.App.Services.Notifications;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.App.Services.OutOfService;
using RennoVik.App.Services.OutOfService.Interfaces;
using RennoVik.App.Services.Services;
using RennoVik.App.Services.ServicesStatus;
using RennoVik.App.Services.ServicesStatus.Interfaces;
using RennoVik.App.Services.ShoppingCart;
using RennoVik.App.Services.ShoppingCart.Interfaces;
using RennoVik.App.Services.Terms;
using RennoVik.App.Services.Terms.Interfaces;
using RennoVik.App.UI.Account.ViewModels;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Contact.ViewModels;
using RennoVik.App.UI.GuestUser.ViewModels;
using RennoVik.App.UI.Home.ViewModels;
using RennoVik.App.UI.Loading.ViewModels;
using RennoVik.App.UI.Login.ViewModels;
using RennoVik.App.UI.MyFormalities.ViewModels;
using RennoVik.App.UI.Notifications.ViewModels;
using RennoVik.App.UI.PublicClaims.ViewModels;
using RennoVik.App.UI.Registration.ViewModels;
using RennoVik.App.UI.ShoppingCart.ViewModels;
using RennoVik.App.UI.TermsAndConditions.TermsViewModels;
using RennoVik.App.UI.UnitPreferences.ViewModels;
using RennoVik.App.UI.Units.ViewModels;
using RennoVik.App.UI.UsefulData.ViewModels;
using RennoVik.App.UseCases.Base;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.App.UseCases.Invoice;
using RennoVik.App.UseCases.MyUnits;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;

namespace RennoVik.App
{
    public static class Startup
    {
        /// <summary>
        /// The callback is invoked unconditionally while the host builds, so passing null throws a
        /// NullReferenceException at Build rather than here.
        /// </summary>
        public static App Init(Action<HostBuilderContext, IServiceCollection> nativeConfigureServices)
        {
            var host = new HostBuilder()
                .ConfigureHostConfiguration(c =>
                {
                    // AddCommandLine reads "key=value" pairs, so this one argument sets the host's
                    // ContentRoot setting to the app-data folder without real command-line input.
                    c.AddCommandLine(new[]
                    {
                        $"ContentRoot={FileSystem.AppDataDirectory}"
                    });
                })
                .ConfigureServices((c, x) =>
                {
                    // Platform registrations run first and shared ones second; for a service type
                    // registered in both, a single GetService call returns the later (shared)
                    // registration, while IEnumerable resolution still yields both.
                    nativeConfigureServices(c, x);
                    ConfigureServices(c, x);
                })
                .ConfigureLogging(l => l.AddConsole(o =>
                {
                    // Turning colors off keeps ANSI escape codes out of the console log text.
                    o.DisableColors = true;
                }))
                .Build();

            // The provider is assigned before App is resolved, so anything App's construction
            // reads from this static is already set.
            App.ServiceProvider = host.Services;
            // Converts the physical pixel height to device-independent units; for example, 2400
            // pixels at density 3 gives 800.
            App.DeviceDisplayHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;

            // App is registered as a singleton further down, so this returns the same instance on
            // every later resolution from this provider.
            return App.ServiceProvider.GetService<App>();
        }

        static void ConfigureServices(HostBuilderContext ctx, IServiceCollection services)
        {
            var assembly = Assembly.GetAssembly(typeof(Startup));
            // The resource name is the assembly's default namespace plus the file name; if no
            // resource matches, this returns null and the StreamReader constructor below throws
            // ArgumentNullException.
            var stream = assembly.GetManifestResourceStream("RennoVik.App.appsettings.json");
            var stringGet = string.Empty;
            // Disposing the reader also disposes the resource stream it wraps.
            using (var reader = new StreamReader(stream))
            {
                stringGet = reader.ReadToEnd();
            }
            // System.Text.Json matches property names case-sensitively by default, so JSON keys
            // must match CurrentConfiguration's property names exactly; unmatched properties keep
            // their default values.
            CurrentConfiguration configuration = JsonSerializer.Deserialize<CurrentConfiguration>(stringGet);
            // The deserialized instance itself is registered, so every consumer shares this one
            // object and any change made to it is seen by all of them.
            services.AddSingleton<ICurrentConfiguration>(configuration);
            // Registers IHttpClientFactory and its default, unnamed client configuration; the
            // named client below adds to it.
            services.AddHttpClient();
            // Consumers obtain this client by passing the exact same name to the factory; a
            // different string yields a client without this base address.
            services.AddHttpClient("AguasClient", c =>
            {
                // This lambda runs each time the factory creates the named client, not at
                // registration, so a missing or malformed ApiUrl surfaces as an exception when the
                // first client is requested.
                c.BaseAddress = new Uri(configuration.ApiUrl);
            });
            services.AddTransient<IAuthenticatedService, AuthenticatedService>();
            // UserDialogs.Instance is read once here, and that same object is returned for every
            // IUserDialogs resolution.
            services.AddSingleton<IUserDialogs>(UserDialogs.Instance);
            // Registration order between different types does not affect resolution, since nothing
            // is constructed until a service is requested from the built provider.
            ConfigureCoreServices(services);
            ConfigureViewModels(services);
            services.AddSingleton<App>();
        }

        /// <summary>
        /// Every view model is transient, so each resolution, such as opening a page, gets a fresh
        /// instance with no state carried over from earlier ones.
        /// </summary>
        static void ConfigureViewModels(IServiceCollection services)
        {
            services.AddTransient<BaseViewModel>();
            services.AddTransient<LoadingViewModel>();
            services.AddTransient<LoginViewModel>();
            services.AddTransient<RegistrationViewModel>();
            services.AddTransient<HomeViewModel>();
            services.AddTransient<GuestHomeViewModel>();
            services.AddTransient<UserHomeViewModel>();
            services.AddTransient<MyUnitsViewModel>();
            services.AddTransient<HeaderInvoiceViewModel>();
            services.AddTransient<UnitSelectionViewModel>();
            services.AddTransient<TermsViewModel>();
            services.AddTransient<GuestUserViewModel>();
            services.AddTransient<BranchOfficeViewModel>();
            services.AddTransient<UsefulDataViewModel>();
            services.AddTransient<ContactViewModel>();
            // Two view models share the name ChangePasswordViewModel in different namespaces, so
            // both are written out in full to register each one separately.
            services.AddTransient<RennoVik.App.UI.Account.ViewModels.ChangePasswordViewModel>();
            services.AddTransient<RennoVik.App.UI.Registration.ViewModels.ChangePasswordViewModel>();
            services.AddTransient<NotificationsViewModel>();
            services.AddTransient<InvoicesPaymentViewModel>();
            services.AddTransient<DebtBalanceViewModel>();
            services.AddTransient<AdhereToAutomaticDebitViewModel>();
            services.AddTransient<ShoppingCartViewModel>();
            services.AddTransient<CreditCardViewModel>();
            services.AddTransient<BankAccountViewModel>();
            services.AddTransient<ConsumptionsViewModel>();
            services.AddTransient<MyInvoiceViewModel>();
            services.AddTransient<PayoutViewModel>();
            services.AddTransient<ProfileViewModel>();
            services.AddTransient<ProfileEditViewModel>();
            services.AddTransient<UI.ShoppingCart.ViewModels.PayoutConfirmViewModel>();
            services.AddTransient<RegisteredUnitsViewModel>();
            services.AddTransient<EditAliasViewModel>();
            services.AddTransient<MyFormalitiesViewModel>();
            services.AddTransient<AssociateUnitViewModel>();
            services.AddTransient<ClaimsViewModel>();
            services.AddTransient<GenerateClaimViewModel>();
            services.AddTransient<PaymentsViewModel>();
            services.AddTransient<ResetPasswordViewModel>();
            services.AddTransient<PaymentOptionsViewModel>();
            services.AddTransient<UnsubscribeViewModel>();
            services.AddTransient<NotificationDetailViewModel>();
            services.AddTransient<GeneratePublicClaimViewModel>();
            services.AddTransient<PublicClaimListViewModel>();
            services.AddTransient<PublicClaimDetailViewModel>();
            // This use case is also registered with the core services; both registrations are
            // transient, and a single resolution returns the one added last.
            services.AddTransient<RennoVik.App.UseCases.Claim.GetPublicClaimsAvailable>();
            services.AddTransient<OptionSelectionViewModel>();
        }

        /// <summary>
        /// Registers the layers below the view models: services, repositories, then use cases and
        /// the notification job. All are transient, so any state shared between instances has to
        /// come from singletons such as the configuration.
        /// </summary>
        static void ConfigureCoreServices(IServiceCollection services)
        {
            services.AddTransient<IRoutingService, ShellRoutingService>();
            services.AddTransient<ISecureStorageService, SecureStorageService>();
            // The account service interfaces are written with their full namespace, which keeps
            // the name from being confused with same-named types from other imported namespaces.
            services.AddTransient<RennoVik.App.Services.Account.Interfaces.IAccountService, AccountService>();
            services.AddTransient<IInvoiceService, InvoiceService>();
            services.AddTransient<IMyUnitsService, MyUnitsService>();
            services.AddTransient<IServicesStatusService, ServicesStatusService>();
            services.AddTransient<RennoVik.App.Services.Account.Interfaces.IClientService, ClientService>();
            services.AddTransient<ITermsService, TermsService>();
            services.AddTransient<IShoppingCartService, ShoppingCartService>();
            services.AddTransient<ICommonService, CommonService>();
            services.AddTransient<IOutOfServiceService, OutOfServiceService>();
            services.AddTransient<INotificationService, NotificationService>();
            services.AddTransient<IClaimService, ClaimService>();
            services.AddTransient<RennoVik.App.Services.Notifications.Interfaces.INotificationRegistrationService, RennoVik.App.Services.Notifications.NotificationRegistrationService>();

            // BaseRepository is registered as its concrete type, so it can be injected or resolved
            // directly, not only through an interface.
            services.AddTransient<BaseRepository>();
            services.AddTransient<IAccountRepository, AccountRepository>();
            services.AddTransient<IInvoiceRepository, InvoiceRepository>();
            services.AddTransient<IMyUnitsRepository, MyUnitsRepository>();
            services.AddTransient<IServicesStatusRepository, ServicesStatusRepository>();
            services.AddTransient<IClientRepository, ClientRepository>();
            services.AddTransient<ITermsRepository, TermsRepository>();
            services.AddTransient<IShoppingCartRepository, ShoppingCartRepository>();
            services.AddTransient<ICommonRepository, CommonRepository>();
            services.AddTransient<IOutOfServiceRepository, OutOfServiceRepository>();
            services.AddTransient<IClaimRepository, ClaimRepository>();
            services.AddTransient<INotificationRepository, NotificationRepository>();


            // Each resolution of ICustomLogger yields a new CustomLogger.
            services.AddTransient<ICustomLogger, CustomLogger>();
            // Use cases are registered by concrete type without an interface, so consumers must
            // depend on the class itself.
            services.AddTransient<RennoVik.App.UseCases.Account.GetActualUser>();
            services.AddTransient<RennoVik.App.UseCases.Account.GetSocialUser>();
            services.AddTransient<RennoVik.App.UseCases.Account.GetLoginState>();
            services.AddTransient<RennoVik.App.UseCases.Account.LoginUser>();
            // GetDebtHeader and similar short names resolve through the imported UseCases
            // namespaces; the rest are written out in full.
            services.AddTransient<GetDebtHeader>();
            services.AddTransient<RennoVik.App.UseCases.Account.LogOff>();
            services.AddTransient<RennoVik.App.UseCases.ServicesStatus.GetServicesStatus>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.GetMyUnits>();

            services.AddTransient<RennoVik.App.UseCases.ShoppingCart.GetShoppingCart>();
            services.AddTransient<RennoVik.App.UseCases.ShoppingCart.RemoveShoppingCart>();
            services.AddTransient<RennoVik.App.UseCases.ShoppingCart.RemoveAllShoppingCart>();

            services.AddTransient<RennoVik.App.UseCases.Account.UpdateActualUser>();
            services.AddTransient<RennoVik.App.UseCases.Account.LoginSocialUser>();
            services.AddTransient<RennoVik.App.UseCases.Account.PostRegistration>();
            services.AddTransient<RennoVik.App.UseCases.Account.PostUpdateClient>();
            services.AddTransient<RennoVik.App.UseCases.Account.GetClientByUserName>();
            services.AddTransient<RennoVik.App.UseCases.Terms.GetTerms>();
            services.AddTransient<RennoVik.App.UseCases.Account.CheckValidChangePasswordToken>();
            services.AddTransient<RennoVik.App.UseCases.Account.PostChangePassword>();
            services.AddTransient<RennoVik.App.UseCases.ShoppingCart.AddShoppingCart>();
            // DownloadInvoicePdf comes from the imported UseCases.Invoice namespace, just like the
            // DownloadLast variants written in full nearby.
            services.AddTransient<DownloadInvoicePdf>();
            services.AddTransient<PostGenerateDebtBalance>();
            services.AddTransient<RennoVik.App.UseCases.Common.GetPhoneTypes>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.GetConsumption>();

            services.AddTransient<GetAssociateToOnlineInvoice>();
            services.AddTransient<RennoVik.App.UseCases.Invoice.DownloadLastInvoicePdf>();
            // AddCreditCard and AddBankAccount are resolved from the imported use-case namespaces
            // rather than written in full.
            services.AddTransient<AddCreditCard>();
            services.AddTransient<RennoVik.App.UseCases.Common.GetCreditCardNetwork>();
            services.AddTransient<RennoVik.App.UseCases.Invoice.DownloadLastInvoicePng>();
            services.AddTransient<AddBankAccount>();
            services.AddTransient<RennoVik.App.UseCases.ShoppingCart.PostPayout>();

            // Registered as transient like the rest; each request builds a new instance together
            // with its dependencies.
            services.AddTransient<RennoVik.App.UseCases.OutOfService.GetOutOfService>();

            services.AddTransient<RennoVik.App.UseCases.Account.GetClientByUserId>();
            services.AddTransient<RennoVik.App.UseCases.Account.PostChangeNewPassword>();

            services.AddTransient<RennoVik.App.UseCases.MyUnits.GetRandomOwners>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.PostDisassociateUnit>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.GetUnit>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.PostUpdateAlias>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.PostAssociateUnit>();

            // The notification use cases depend on INotificationService and
            // INotificationRepository registered above, which are resolved fresh for each use case
            // instance.
            services.AddTransient<RennoVik.App.UseCases.Notification.GetNotifications>();
            services.AddTransient<RennoVik.App.UseCases.Notification.MarkNotificationsAsRead>();
            services.AddTransient<RennoVik.App.UseCases.Notification.UpdateNotificationState>();
            services.AddTransient<RennoVik.App.UseCases.MyUnits.GetPayments>();

            services.AddTransient<RennoVik.App.UseCases.Notification.SearchNotifications>();

            // Reading and updating the user config are separate transient classes, so no instance
            // is shared between the two operations.
            services.AddTransient<RennoVik.App.UseCases.Account.GetUserConfig>();
            services.AddTransient<RennoVik.App.UseCases.Account.UpdateUserConfig>();

            services.AddTransient<RennoVik.App.UseCases.Account.PostResetPassword>();
            services.AddTransient<RennoVik.App.UseCases.ServicesStatus.GetApiVersion>();

            services.AddTransient<RennoVik.App.UseCases.Account.PostDeleteClient>();
            services.AddTransient<RennoVik.App.UseCases.ServicesStatus.GetLastAppVersion>();
            services.AddTransient<RennoVik.App.UseCases.Notification.DeleteNotification>();
            // The location use case is the only registration here from UseCases.Location.
            services.AddTransient<RennoVik.App.UseCases.Location.GetLocation>();

            services.AddTransient<RennoVik.App.UseCases.Claim.GetClaims>();
            services.AddTransient<RennoVik.App.UseCases.Claim.GetClaimsAvailable>();
            services.AddTransient<RennoVik.App.UseCases.Claim.PostAddClaim>();

            // The public claim use cases are registered next to the private claim use cases and
            // use the same IClaimService and IClaimRepository registrations.
            services.AddTransient<RennoVik.App.UseCases.Claim.GetPublicClaims>();
            services.AddTransient<RennoVik.App.UseCases.Claim.GetPublicClaimsAvailable>();
            services.AddTransient<RennoVik.App.UseCases.Claim.GetPublicClaimDetail>();
            services.AddTransient<RennoVik.App.UseCases.Claim.PostAddPublicClaim>();
            // The job is transient, so each resolution of INotificationJob constructs a separate
            // NotificationJob; any state it keeps is not shared between resolutions.
            services.AddTransient<INotificationJob, NotificationJob>();
        }

    }
}
