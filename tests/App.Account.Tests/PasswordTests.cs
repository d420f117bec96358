/*
 * Exercises registration, the forgotten-password mail and the reset link against ApiServer, and
 * reads the server's state directly for mails and reset tokens. Registration and the
 * forgotten-password page are each shown the server's error first, then a successful attempt.
 * Mailed or prepared links go to Phone.OpenLinkAsync, which hands them to the app's link handler.
 * Phone.ChoosePasswordAsync and Phone.LogInOnAsync then finish the flow, proving the new password
 * works.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.App.UI.Account.Views;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.Registration.ViewModels;
using RennoVik.App.UI.Registration.Views;
using Xamarin.Forms;
using Xunit;

namespace RennoVik.App.Account.Tests
{
    public class PasswordTests
    {
        /// <summary>
        /// An address the server already knows: it triggers the taken-e-mail error and receives the
        /// reset mail, and the reset test logs in with it as the user with id 1.
        /// </summary>
        const string Juan = "juan.perez@example.com";

        // RegistrationPage: its own checks, the server's message for a taken e-mail, then RegistrationResultPage;
        // the new account chooses its password through the mailed link and logs in
        [Fact]
        public async Task RegisterShowsTheResultAndTheNewAccountLogsIn()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            var login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));
            Phone.Tap(login, "Registrate");
            var page = await Phone.Until(() => Phone.Shown as RegistrationPage);
            // The view model is read so that form validity can be checked directly, without
            // tapping the button.
            var form = (RegistrationViewModel)page.BindingContext;

            Phone.Type(page, "Correo electrónico", Juan);
            Phone.Type(page, "Nombre", "Ana");
            Phone.Type(page, "Apellido", "Sosa");
            Phone.Type(page, "Cód. área", "351");
            // With five digits the form stays invalid even after every other field is filled and
            // the box is checked; seven digits make it valid.
            Phone.Type(page, "Celular", "55543");
            // Setting the only CheckBox directly accepts the terms without opening TermsPage.
            page.Descendants().OfType<CheckBox>().Single().IsChecked = true;
            Assert.False(form.IsValidForm);
            Phone.Type(page, "Celular", "5554321");
            Assert.True(form.IsValidForm);

            // The alert count is read before the tap, so the wait below only succeeds on an alert
            // raised by this registration.
            var alerts = Phone.Dialogs.Alerts.Count;
            Phone.Tap(page, "Registrarme");
            await Phone.Until(() => Phone.Dialogs.Alerts.Count > alerts);
            Assert.Equal("El usuario juan.perez@example.com ya se encuentra registrado", Phone.Dialogs.Alerts.Last().Message);
            // The page must be shown and no longer busy before the e-mail is retyped for the
            // second attempt.
            await Phone.Loaded(page);

            // Only the address changes; the other fields keep the values that made the form valid.
            Phone.Type(page, "Correo electrónico", "ana.sosa@example.com");
            Phone.Tap(page, "Registrarme");
            var result = await Phone.Until(() => Phone.Shown as RegistrationResultPage);
            Assert.Contains("¡Registro exitoso!", Phone.Texts(result));
            Phone.Tap(result, "Aceptar");
            login = await Phone.Until(() => Phone.Shown as LoginPage);

            // MailedLink takes the last word of the newest mail sent to this address, which here
            // is the link to choose a password.
            var link = await Phone.OpenLinkAsync(Phone.MailedLink(api, "ana.sosa@example.com"));
            login = await Phone.ChoosePasswordAsync(link, "AnaClave1");
            await Phone.LogInOnAsync(login, "ana.sosa@example.com", "AnaClave1");
            Assert.Equal("Ana", App.ActualUser.Name);
        }

        // ResetPasswordPage: the server's error for an unknown address, then the "e-mail sent" popup and back to LoginPage
        [Fact]
        public async Task ForgotPasswordMailsTheLink()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            var login = Assert.IsType<LoginPage>(await Phone.StartNewAsync(api));
            Phone.Tap(login, "Olvidé mi contraseña");
            var page = await Phone.Until(() => Phone.Shown as ResetPasswordPage);

            Phone.Type(page, "Correo electrónico", "nadie@example.com");
            Phone.Tap(page, "CONFIRMAR");
            var popup = await Phone.Until(() => Phone.Popup as ResultPopup);
            Assert.Contains("No existe un usuario registrado con el correo nadie@example.com", Phone.Texts(popup));
            Phone.Tap(popup, "ACEPTAR");
            // The popup must be closed and the page idle again before the second address is typed.
            await Phone.Until(() => Phone.Popup == null);
            await Phone.Loaded(page);

            Phone.Type(page, "Correo electrónico", Juan);
            Phone.Tap(page, "CONFIRMAR");
            popup = await Phone.Until(() => Phone.Popup as ResultPopup);
            Assert.Contains(Phone.Texts(popup), t => t.StartsWith("Se envió un correo electrónico"));
            Phone.Tap(popup, "ACEPTAR");
            await Phone.Until(() => Phone.Shown as LoginPage);
            // The mailed link starts with the reset path, which OpenLinkAsync can pass to the
            // app's link handler.
            Assert.StartsWith("https://www.utility.example/account/resetpassword/", Phone.MailedLink(api, Juan));
        }

        // The reset link (App.OnAppLinkRequestReceived): ChangePasswordPage greets the user, the new password gives
        // "Listo" and LoginPage, and logs in; the used link shows the message and VOLVER
        [Fact]
        public async Task ResetThroughTheLinkChangesThePassword()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            var token = Guid.NewGuid();
            // A token valid for an hour is added under the state's lock, so the test skips the
            // mail step; user id 1 is the account later logged in with Juan.
            lock (api.Estado.Cerrojo) api.Estado.TokensReseteo.Add(new TokenReseteo { Token = token, UsuarioId = 1, Vence = DateTime.Now.AddHours(1) });
            var link = "https://www.utility.example/account/resetpassword/" + token;
            await Phone.StartNewAsync(api);

            var page = await Phone.OpenLinkAsync(link);
            Assert.Contains("Estimado/a Pérez Juan", Phone.Texts(page));
            var login = await Phone.ChoosePasswordAsync(page, "NuevaClave1");
            // A successful change is reported by an alert titled "Listo" before LoginPage is
            // shown.
            Assert.Equal("Listo", Phone.Dialogs.Alerts.Last().Title);
            await Phone.LogInOnAsync(login, Juan, "NuevaClave1");

            // Opening the same link again after the change must show the invalid-or-expired
            // message, and VOLVER leads back to LoginPage.
            page = await Phone.OpenLinkAsync(link);
            Assert.Contains("La URL es inválida o está caducada", Phone.Texts(page));
            Phone.Tap(page, "VOLVER");
            await Phone.Until(() => Phone.Shown as LoginPage);
        }
    }
}
