/*
 * Drives the app's guest entry and the pages around it through the Phone helpers, against an
 * ApiServer listening on a port the OS picks. Each test starts its own server with await using, so
 * it is disposed when the test ends. Phone.StartNewAsync clears the stored user, settings, popups
 * and routes, so no test depends on the one before. After each tap the test waits for the next
 * page with Phone.Until, which polls for up to thirty seconds, and only then reads it.
 */
using System.Linq;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.GuestUser.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.PublicClaims.Views;
using RennoVik.App.UI.Registration.Views;
using RennoVik.App.UI.TermsAndConditions.Views;
using RennoVik.App.UI.UsefulData.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RennoVik.App.Account.Tests
{
    public class GuestTests
    {
        /// <summary>
        /// Starts a fresh install, requires LoginPage as the first page, taps the guest label and
        /// waits for GuestUserPage; Until throws TimeoutException if that page never appears.
        /// </summary>
        static async Task<GuestUserPage> EnterAsGuestAsync(ApiServer api)
        {
            var login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));
            Phone.Tap(login, "Ingresar sin usuario");
            return await Phone.Until(() => Phone.Shown as GuestUserPage);
        }

        // "Ingresar sin usuario": GuestUserShell's home (with "Iniciar Sesión" on the title bar), useful data and public claims,
        // whose "RECLAMO EN VIA PÚBLICA" opens the claim page, where the GPS button moves the map to the phone's position
        [Fact]
        public async Task GuestSeesHomeUsefulDataAndPublicClaims()
        {
            // Port 0 asks the OS for a free port, and api.Url carries the chosen one to
            // AppHost.Start.
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            var home = await EnterAsGuestAsync(api);
            Assert.IsType<GuestUserShell>(Application.Current.MainPage);
            // The guest entry leaves no logged user, so the title view's btn_login frame has to be
            // visible.
            Assert.Null(App.ActualUser);
            Assert.True(home.Descendants().OfType<BaseTitleView>().Single().FindByName<Frame>("btn_login").IsVisible);

            Phone.Tap(home, "Datos Útiles");
            var useful = await Phone.Until(() => Phone.Shown as UsefulDataPage);
            Assert.Contains("Formas de pago", Phone.Texts(useful));

            // The claims page is reached by an absolute shell route, where "///" replaces the
            // navigation stack instead of pushing onto it.
            await Shell.Current.GoToAsync("///guest/claims");
            var claims = await Phone.Until(() => Phone.Shown as PublicClaimListPage);
            Assert.Contains("Reclamos en vía pública", Phone.Texts(claims));
            // The guest's claim list stays hidden; the test only checks that, then goes on to the
            // new-claim action.
            Assert.False(claims.Descendants().OfType<CollectionView>().Single().IsVisible);
            Phone.Tap(claims, "RECLAMO EN VIA PÚBLICA");
            var generate = await Phone.Until(() => Phone.Shown as GeneratePublicClaimPage);
            // The location is set before the GPS button is clicked, so the page reads these
            // coordinates and the map check below waits for the same pair.
            Geolocation.CurrentLocation = new Location(-31.4135, -64.1811);
            generate.Descendants().OfType<ImageButton>().Single().SendClicked();
            var map = generate.Descendants().OfType<Xamarin.Forms.Maps.Map>().Single();
            // VisibleRegion can be null until the map has a region, hence the ?.; exact equality
            // holds because the same values pass through unchanged.
            await Phone.Until(() => map.VisibleRegion?.Center == new Xamarin.Forms.Maps.Position(-31.4135, -64.1811));
        }

        // TermsPage from the flyout and, as a modal with its close icon, from registration: the server's terms text
        [Fact]
        public async Task TermsShowTheServersText()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            // The terms text is set in server state before the app starts, so both ways of opening
            // TermsPage must show it verbatim.
            api.Estado.Terminos = "TÉRMINOS DE PRUEBA: el usuario acepta las condiciones del servicio.";
            await Phone.LogInAsync(api, "maria.gomez@example.com", "Maria2024");

            await Shell.Current.GoToAsync("///terms");
            var terms = await Phone.Loaded(await Phone.Until(() => Phone.Shown as TermsPage));
            Assert.Contains(api.Estado.Terminos, Phone.Texts(terms));
            // Opened from the flyout, the close icon stays hidden; the registration path below
            // opens TermsPage where that icon is shown and tapped.
            Assert.False(terms.FindByName<StackLayout>("term_close").IsVisible);

            // A second new install clears the logged user and the registered routes, so this half
            // starts on LoginPage again.
            var login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));
            Phone.Tap(login, "Registrate");
            var registration = await Phone.Until(() => Phone.Shown as RegistrationPage);
            Phone.Tap(registration, "Acepto los términos y condiciones");
            terms = await Phone.Loaded(await Phone.Until(() => Phone.Shown as TermsPage));
            Assert.Contains(api.Estado.Terminos, Phone.Texts(terms));
            Phone.Tap(terms.FindByName<StackLayout>("term_close"));
            // Waiting for the same registration instance shows that closing the terms went back to
            // it rather than to a new page.
            await Phone.Until(() => Phone.Shown == registration);
        }

        // Useful data: branch offices (the configured map), contact rows (the configured URLs, in the browser), payment options
        [Fact]
        public async Task UsefulDataOpensBranchOfficesContactAndPaymentOptions()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            var home = await EnterAsGuestAsync(api);
            Phone.Tap(home, "Datos Útiles");
            var useful = await Phone.Until(() => Phone.Shown as UsefulDataPage);

            Phone.Tap(useful, "Sucursales");
            var map = await Phone.Until(() => Phone.Shown as BranchOfficesPage);
            // The branch map is a WebView whose source must be exactly the configured URL.
            Assert.Equal("https://www.utility.example/sucursales", ((UrlWebViewSource)map.Descendants().OfType<WebView>().Single().Source).Url);
            // ".." pops back one level, and UsefulDataPage is looked up again from Phone.Shown
            // before the next tap.
            await Shell.Current.GoToAsync("..");

            Phone.Tap(await Phone.Until(() => Phone.Shown as UsefulDataPage), "Contacto");
            var contact = await Phone.Until(() => Phone.Shown as ContactPage);
            Phone.Tap(contact, "www.rennovik.example");
            // Browser.OpenedUris records every opened link, and Last() checks only the newest one;
            // the label text differs from the opened URL.
            await Phone.Until(() => Browser.OpenedUris.Last() == "https://www.utility.example/");
            Phone.Tap(contact, "@canaloficial");
            await Phone.Until(() => Browser.OpenedUris.Last() == "https://www.instagram.com/utility.example");
            await Shell.Current.GoToAsync("..");

            Phone.Tap(await Phone.Until(() => Phone.Shown as UsefulDataPage), "Formas de pago");
            var payment = await Phone.Until(() => Phone.Shown as PaymentOptionsPage);
            Assert.Contains("Rapipago", Phone.Texts(payment));
            // Payment options appear as a child of UsefulDataTabPage rather than as a page of
            // their own.
            Assert.IsType<UsefulDataTabPage>(payment.Parent);
        }
    }
}
