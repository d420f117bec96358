using System;
using System.Linq;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.App.Host;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Login.Views;
using Xamarin.Forms;
using Xunit;

namespace RennoVik.App.Tests
{
    public class StartTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);

        // The start as the phone runs it (Startup.Init, BoostrapHelper.Begin, the App's start) against the API stand-in:
        // a new install lands on LoginPage; a login there lands on AppShell's home; the next start goes there directly.
        [Fact]
        public async Task NewInstallLogsInOnLoginPageAndTheNextStartOpensHome()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");

            AppHost.Start(api.Url);
            var login = Assert.IsType<LoginPage>(await AppHost.WaitForStartAsync(Wait));
            // Before the login the main page is a NavigationPage; once the login is done, AppShell
            // replaces it.
            Assert.IsType<NavigationPage>(Application.Current.MainPage);

            // The entries are taken in page order: the first is the email, the second the
            // password.
            var entries = login.Descendants().OfType<Entry>().ToList();
            entries[0].Text = "juan.perez@example.com";
            entries[1].Text = "Clave123";
            login.Descendants().OfType<Button>().Single(b => b.Text == "Ingresar").SendClicked();

            // the home page's OnAppearing loads the user that logged in
            await WaitForAsync(() => Application.Current.ShownPage is UserHomePage && App.ActualUser != null ? App.ActualUser : null);
            Assert.IsType<AppShell>(Application.Current.MainPage);
            Assert.Equal("//main/userhome", Shell.Current.CurrentState.Location.OriginalString);
            Assert.Equal("juan.perez@example.com", App.ActualUser.Email);

            // A second start on the same server with nothing cleared. The login stored by the
            // first start is what sends it straight to UserHomePage.
            AppHost.Start(api.Url);
            Assert.IsType<UserHomePage>(await AppHost.WaitForStartAsync(Wait));
            Assert.IsType<AppShell>(Application.Current.MainPage);
        }

        static async Task<T> WaitForAsync<T>(Func<T> probe) where T : class
        {
            var until = DateTime.UtcNow + Wait;
            // The probe runs once before the first delay and then every 50 ms until Wait has
            // passed; a null result means "not yet".
            for (T found = probe(); DateTime.UtcNow < until; found = probe())
            {
                if (found != null) return found;
                await Task.Delay(50);
            }
            throw new TimeoutException("The page did not appear");
        }
    }
}
