/*
 * Covers the way from app start to the signed-in home: how the start-up checks react to the
 * server's login state, API version and app version, and how LoginPage handles a wrong and then a
 * right password. The first test restarts the app three times against one server and changes one
 * version value before each start, so each later start also carries the earlier changes. The
 * second test first puts a cart item on the server so the title bar's counts can be checked.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using RennoVik.Api;
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UseCases.Account;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RennoVik.App.Account.Tests
{
    public class StartAndLoginTests
    {
        const string Juan = "juan.perez@example.com";

        // LoadingViewModel: the login state decides home or LoginPage, a new API version logs off, a newer app version asks to update
        [Fact]
        public async Task StartUpChecksLoginStateApiVersionAndAppVersion()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            // Logging in first leaves a remembered login, so the next start goes to home without
            // LoginPage.
            await Phone.LogInAsync(api, Juan, "Clave123");

            Assert.IsType<UserHomePage>(await Phone.StartAsync(api));
            Assert.IsType<AppShell>(Application.Current.MainPage);

            // A different API version reported by the server must make the start log the user off.
            api.Estado.VersionApi = "3.5.0";
            Assert.IsType<LoginPage>(await Phone.StartAsync(api));
            Assert.Null(App.ServiceProvider.GetService<GetActualUser>().Invoke());

            api.Estado.VersionApp.AndroidLastVersion = "2.4.0";
            var shutdown = false;
            // The update flow ends with a Shutdown message, which the flag records. The
            // subscription is removed right after, so later messages don't reach this test object.
            MessagingCenter.Subscribe<GenericMessage>(this, "Shutdown", _ => shutdown = true);
            Assert.IsType<LoginPage>(await Phone.StartAsync(api));
            var update = Assert.IsType<ConfirmPopup>(Phone.Popup);
            Assert.Contains("Para continuar usando la aplicación con nuevas mejoras, es necesario actualizar.", Phone.Texts(update));
            Phone.Tap(update, "Actualizar");
            await Phone.Until(() => shutdown);
            MessagingCenter.Unsubscribe<GenericMessage>(this, "Shutdown");
            Assert.Equal("https://play.google.com/store/apps/details?id=com.rennovik.app.android", Browser.OpenedUris.Last());
        }

        // LoginPage: a wrong password gets the alert; the touch-ID switch is kept; the right one opens home, and the title bar
        // shows the user's bell and cart counts
        [Fact]
        public async Task LogInShowsHomeWithCartAndBellCounts()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            lock (api.Estado.Cerrojo)
            {
                // An unpaid invoice that allows charging, so the cart item is a valid one; this
                // single item is what the cart count of 1 below expects.
                var factura = api.Estado.Unidad(1001).Facturas.First(f => f.Impaga && f.IsAllowedCharge);
                api.Estado.CarritoDe(api.Estado.ClientePorUsuario(Juan)).Items.Add(new ItemCarrito { Unidad = 1001, Factura = factura.InvoiceFormatted });
            }
            var login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));

            Phone.Type(login, "Correo electrónico", Juan);
            Phone.Type(login, "Contraseña", "Clave124");
            // The count is taken before the tap so the wait needs a new alert.
            var alerts = Phone.Dialogs.Alerts.Count;
            Phone.Tap(login, "Ingresar");
            await Phone.Until(() => Phone.Dialogs.Alerts.Count > alerts);
            Assert.Equal("Correo o contraseña incorrecta. Vuelve a intentarlo", Phone.Dialogs.Alerts.Last().Message);
            await Phone.Loaded(login);

            // Toggled before the successful login, so the setting must be saved at once and read
            // back through GetUserConfig.
            login.FindByName<Switch>("login_switch_touchid").IsToggled = true;
            Assert.True(App.ServiceProvider.GetService<GetUserConfig>().Invoke().IsTouchIdEnabled);

            Phone.Type(login, "Contraseña", "Clave123");
            Phone.Tap(login, "Ingresar");
            var home = await Phone.Until(() => Phone.Shown as UserHomePage);
            Assert.IsType<AppShell>(Application.Current.MainPage);
            var title = home.Descendants().OfType<BaseTitleView>().Single();
            Assert.False(title.FindByName<Frame>("btn_login").IsVisible);
            Assert.Equal("2", title.FindByName<Label>("NotificationCountBell").Text);
            Assert.Equal("1", title.FindByName<Label>("NotificationCountShoppingCart").Text);
        }
    }
}
