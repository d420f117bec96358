/*
 * Drives the logged-in app through its account screens against a local ApiServer, and checks both
 * what the screens show and what the server's state holds afterwards. The first test runs profile,
 * edit, password change and account deletion in one sequence, so each step starts from the state
 * the previous one left. The second test logs out from the flyout footer. Both rely on Phone to
 * log in, wait for pages and popups, and type or tap by visible text.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using RennoVik.Api;
using RennoVik.App.UI.Account.Views;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UseCases.Account;
using Xamarin.Forms;
using Xunit;

namespace RennoVik.App.Account.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// The account both tests log in as; it is also the key for finding the client in the
        /// server's state and the e-mail typed on LoginPage.
        /// </summary>
        const string Juan = "juan.perez@example.com";

        // "Mi perfil": the client's data; editing it reaches the server; the password changes (a mismatch keeps the form
        // invalid); the account is deleted after the red confirm, and then LoginPage shows and its login fails
        [Fact]
        public async Task ProfileShowsEditsChangesPasswordAndDeletesTheAccount()
        {
            // Port 0 lets the system pick a free port, and await using disposes the server when
            // the test ends, including after a failed assert.
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            await Phone.LogInAsync(api, Juan, "Clave123");
            Cliente juan;
            // The client object is fetched once under the state's Cerrojo lock, and later asserts
            // read its fields again, so they only see the edits if the server updates this same
            // object.
            lock (api.Estado.Cerrojo) juan = api.Estado.ClientePorUsuario(Juan);

            await Shell.Current.GoToAsync("///main/account");
            var profile = await Phone.Until(() => Phone.Shown as ProfilePage);
            await Phone.Loaded(profile);
            Assert.Contains("5551234", Phone.Texts(profile));
            Assert.Contains("Pérez", Phone.Texts(profile));
            Assert.Contains(Juan, Phone.Texts(profile));

            Phone.Tap(profile, "EDITAR PERFIL");
            var edit = await Phone.Until(() => Phone.Shown as ProfileEditPage);
            await Phone.Loaded(edit);
            Assert.Equal("Juan", Phone.Entry(edit, "Nombre").Text);
            Phone.Type(edit, "Celular", "5559999");
            Phone.Tap(edit, "GUARDAR");
            var popup = await Phone.Until(() => Phone.Popup as ResultPopup);
            Assert.Contains("Sus datos han sido actualizados correctamente.", Phone.Texts(popup));
            // The server's copy is checked here, not the form's, while the result popup is still
            // open.
            lock (api.Estado.Cerrojo) Assert.Equal("5559999", juan.MovilNumero);
            Phone.Tap(popup, "ACEPTAR");
            await Phone.Loaded(profile);

            Phone.Tap(profile, "CAMBIAR CONTRASEÑA");
            var change = await Phone.Until(() => Phone.Shown as ChangePasswordPage);
            // The button is kept so its IsEnabled can be read between entries, and mismatched
            // passwords must leave it disabled even with all three fields filled.
            var save = change.Descendants().OfType<Button>().Single(b => b.Text == "GUARDAR");
            Phone.Type(change, "Nueva contraseña", "NuevaClave9");
            Phone.Type(change, "Repetir nueva contraseña", "NuevaClave8");
            Phone.Type(change, "Contraseña actual", "Clave123");
            Assert.False(save.IsEnabled);
            // Making the repeat match and typing the current password again must enable saving.
            Phone.Type(change, "Repetir nueva contraseña", "NuevaClave9");
            Phone.Type(change, "Contraseña actual", "Clave123");
            Assert.True(save.IsEnabled);
            save.SendClicked();
            popup = await Phone.Until(() => Phone.Popup as ResultPopup);
            Assert.Contains("Su contraseña ha sido actualizada correctamente.", Phone.Texts(popup));
            // The server now holds the new password, which the failed login at the end depends on.
            lock (api.Estado.Cerrojo) Assert.Equal("NuevaClave9", juan.Password);
            Phone.Tap(popup, "ACEPTAR");
            await Phone.Loaded(profile);

            Phone.Tap(profile, "ELIMINAR CUENTA");
            var unsubscribe = await Phone.Until(() => Phone.Shown as UnsubscribePage);
            await Phone.Loaded(unsubscribe);
            Assert.Contains("Juan", Phone.Texts(unsubscribe));
            Phone.Tap(unsubscribe, "ELIMINAR CUENTA");
            var confirm = await Phone.Until(() => Phone.Popup as ConfirmPopup);
            Assert.Contains("¿Está seguro de eliminar su cuenta?", Phone.Texts(confirm));
            Assert.Equal(Color.Red, confirm.FindByName<Frame>("confirmFrame").BackgroundColor);
            Phone.Tap(confirm, "CONFIRMAR");
            var login = await Phone.Until(() => Phone.Shown as LoginPage);
            // Once LoginPage shows, the client must be gone from the server's state.
            lock (api.Estado.Cerrojo) Assert.Null(api.Estado.ClientePorUsuario(Juan));

            // The count is taken before the tap, so the wait below needs a new alert rather than
            // one shown earlier.
            var alerts = Phone.Dialogs.Alerts.Count;
            Phone.Type(login, "Correo electrónico", Juan);
            // The newest password is used, so the rejection can only come from the deleted
            // account.
            Phone.Type(login, "Contraseña", "NuevaClave9");
            Phone.Tap(login, "Ingresar");
            await Phone.Until(() => Phone.Dialogs.Alerts.Count > alerts);
            Assert.Equal("Correo o contraseña incorrecta. Vuelve a intentarlo", Phone.Dialogs.Alerts.Last().Message);
        }

        // The flyout footer's "Cerrar Sesión": LoginPage, and no current user
        [Fact]
        public async Task LogOutFromTheFlyoutFooter()
        {
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            await Phone.LogInAsync(api, Juan, "Clave123");

            // The footer is cast to Element so Phone.Tap can search its descendants for the label.
            Phone.Tap((Element)Shell.Current.FlyoutFooter, "Cerrar Sesión");
            await Phone.Until(() => Phone.Shown as LoginPage);
            Assert.Null(App.ActualUser);
            // Both the static ActualUser and the GetActualUser use case must be cleared.
            Assert.Null(App.ServiceProvider.GetService<GetActualUser>().Invoke());
            // The test ends only once no popup is left on top.
            await Phone.Until(() => Phone.Popup == null);
        }
    }
}
