/*
 * Signs in through the social providers end to end. LoginPage's provider buttons open
 * ProviderLoginPage, and SignInAsync plays the OAuth round trip that the Android head performs,
 * with SocialProvidersHandler answering as the provider. A client the server already holds as
 * complete goes straight to the signed-in home. A new client must first finish RegistrationPage in
 * social mode. Each sign-in starts from a LoginPage returned by StartNewAsync on the same server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using RennoVik.Api;
using RennoVik.App.Framework.Config;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.Registration.Views;
using RennoVik.App.UseCases.Account;
using Social.Providers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RennoVik.App.Account.Tests
{
    public class SocialSignInTests
    {
        // ProviderLoginPage: a known, complete client signs in with Google and lands on home; a new one signs in with
        // Facebook, completes RegistrationPage in social mode and lands on the signed-in home
        [Fact]
        public async Task SignInWithGoogleOrFacebook()
        {
            // One handler serves both providers, and its SignIn turns the opened sign-in URI plus
            // the given user into the redirect URI.
            var providers = new SocialProvidersHandler();
            await using var api = ApiServer.Start("http://127.0.0.1:0");

            var login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));
            Phone.Tap(login, "Acceder con Google");
            await SignInAsync(providers, new SocialProviderUser { Id = "g-1001", FirstName = "Juan", LastName = "Pérez", Email = "juan.perez@example.com" });
            await Phone.Until(() => Phone.Shown as UserHomePage);
            Assert.IsType<AppShell>(Application.Current.MainPage);
            Assert.Equal("juan.perez@example.com", App.ServiceProvider.GetService<GetActualUser>().Invoke().Email);

            login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));
            Phone.Tap(login, "Acceder con Facebook");
            await SignInAsync(providers, new SocialProviderUser { Id = "f-2002", FirstName = "Lucía", LastName = "Díaz", Email = "lucia.diaz@example.com" });
            var registration = await Phone.Until(() => Phone.Shown as RegistrationPage);
            // The greeting carries the provider user's first and last name, so the page has
            // received that user before the form is filled.
            await Phone.Until(() => Phone.Texts(registration).Contains("Hola Lucía Díaz"));
            // The page holds exactly one CheckBox, since Single throws otherwise.
            registration.Descendants().OfType<CheckBox>().Single().IsChecked = true;
            Phone.Type(registration, "Cód. área", "351");
            Phone.Type(registration, "Celular", "5557777");
            Phone.Tap(registration, "Registrarme");
            var home = await Phone.Until(() => Phone.Shown as UserHomePage);
            // A hidden login button in the title bar means this is the signed-in home.
            Assert.False(((BaseTitleView)Shell.GetTitleView(home)).FindByName<Frame>("btn_login").IsVisible);
            lock (api.Estado.Cerrojo) Assert.True(api.Estado.ClientePorUsuario("lucia.diaz@example.com").EstaCompleto);
            Assert.Equal("lucia.diaz@example.com", App.ServiceProvider.GetService<GetActualUser>().Invoke().Email);
        }

        // The Android head's part: LoginRenderer starts OAuthWeb on the page, the browser opens the provider's sign-in page,
        // and the interceptor activity hands the redirect back to OAuthWeb
        static async Task SignInAsync(SocialProvidersHandler providers, SocialProviderUser user)
        {
            var page = await Phone.Until(() => Phone.Shown as ProviderLoginPage);
            var web = new OAuthWeb(page.ClientId, page.PackageName);
            // Set by whichever event fires and awaited at the end, so the method returns only
            // after the page has handled the outcome.
            Task done = null;
            // A null or empty token counts as a failure and gets the same message as an error.
            web.Completed += (sender, token) =>
                done = !string.IsNullOrEmpty(token) ? page.SuccessfulLoginAction(token) : page.FailedLoginAction("No se pudo autenticar");
            web.Error += (sender, error) => done = page.FailedLoginAction("No se pudo autenticar");
            await web.GetAuthorizationCodeAsync(page.Provider);
            // The last URI the browser opened is taken as the provider's sign-in page, and the
            // redirect built from it is handed back as the interceptor activity would.
            web.GetAuthorizationToken(new Uri(providers.SignIn(Browser.OpenedUris.Last(), user)), page.Provider);
            await done;
        }
    }
}
