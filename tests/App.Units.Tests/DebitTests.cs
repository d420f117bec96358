/*
 * Walks the automatic-debit request for two units through the app. The menu is reached from Mis
 * Pagos, a form is filled through picker popups and entries, and ENVIAR is pressed first on the
 * blank form and again once it is filled. The server's SolicitudesDebito list and unit flags are
 * then compared with what was entered. The second form's expected count of 2 depends on the first
 * request staying recorded.
 */
using System.Linq;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.UnitPreferences.Views;
using RennoVik.App.UI.Units.Views;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Units.Tests.Phone;

namespace RennoVik.App.Units.Tests
{
    public class DebitTests
    {
        // Mis Pagos of the unit, then "ADHERIRSE DÉBITO AUTOMÁTICO"
        static async Task<AdhereToAutomaticDebitPage> MenuAsync(string unit)
        {
            var myUnits = await SelectUnitAsync(unit);
            await Tap(Label(myUnits, "Mis Pagos"));
            var payments = await Until(() => Application.Current.ShownPage as PaymentsPage);
            // Waits for the payments page to settle before looking for the adhesion label.
            await Idle(payments);
            await Tap(await Until(() => Label(payments, "ADHERIRSE DÉBITO AUTOMÁTICO")));
            var menu = await Until(() => Application.Current.ShownPage as AdhereToAutomaticDebitPage);
            await Idle(menu);
            return menu;
        }

        /// <summary>
        /// Opens the picker by tapping the row's label, picks the GenericItem by its Description
        /// and waits until the popup closes.
        /// </summary>
        static async Task Pick(ContentPage form, string row, string item)
        {
            await Tap(Label(form, row));
            var picker = await Until(() => Popup as PickerPopup);
            var list = picker.Descendants().OfType<CollectionView>().Single();
            // Single throws unless exactly one item has that description.
            list.SendItemTapped(list.ItemsSource.Cast<RennoVik.App.Domain.Common.GenericItem>().Single(i => i.Description == item));
            await Until(() => Popup == null);
        }

        // ENVIAR on the form as it is: "Formulario inválido" while invalid; once filled, the success alert, the home
        // page, and the request on the server
        static async Task SendAsync(ApiServer api, ContentPage form, string[] texts, int count)
        {
            // Dialogs keeps every alert, so only alerts after this count are examined.
            var alerts = Dialogs.Alerts.Count;
            Button(form, "ENVIAR").SendClicked();
            // The first press on the unfilled form must raise "Formulario inválido".
            await Until(() => Dialogs.Alerts.Skip(alerts).Any(a => a.Title == "Formulario inválido") ? "" : null);
            await Pick(form, "Tipo de teléfono:", "Móvil");
            var entries = form.Descendants().OfType<Entry>().ToList();
            // Entries are filled by position, so the order of texts must match the order of Entry
            // controls on the form.
            for (var i = 0; i < texts.Length; i++) entries[i].Text = texts[i];
            Button(form, "ENVIAR").SendClicked();
            await Until(() => Dialogs.Alerts.Skip(alerts).Any(a => a.Message == "Su solicitud de adhesión al débito automático ha sido enviada correctamente.") ? "" : null);
            await Until(() => Application.Current.ShownPage as UserHomePage);
            // The count is cumulative across both forms in the test.
            Assert.Equal(count, api.Estado.SolicitudesDebito.Count);
        }

        // The menu warns of the debt; the credit-card and bank-account forms are checked, sent and recorded
        [Fact]
        public async Task AutomaticDebit()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");

            var menu = await MenuAsync("Casa");
            // Casa shows the debt warning, yet its card request is still recorded and unit 1001
            // gets DebitoAutomatico.
            await Until(() => Label(menu, "Su unidad tiene deuda. Para adherirse al débito automático debe regularizarla."));
            Button(menu, "TARJETA DE CRÉDITO").SendClicked();
            var card = await Until(() => Application.Current.ShownPage as CreditCardPage);
            await Idle(card);
            await Pick(card, "Tarjeta:", "VISA");
            await SendAsync(api, card, new[] { "4111111111111111", "Juan", "Pérez", "28123456", "351", "5551234" }, 1);
            Assert.Equal("4111111111111111", api.Estado.SolicitudesDebito[0].Tarjeta.CreditCardNumber);
            Assert.True(api.Estado.Unidad(1001).DebitoAutomatico);

            menu = await MenuAsync("Local");
            // Local shows the plain title and no debt warning.
            await Until(() => Label(menu, "Adherirse a débito automático"));
            Assert.Null(Label(menu, "Su unidad tiene deuda"));
            Button(menu, "CUENTA BANCARIA").SendClicked();
            var bank = await Until(() => Application.Current.ShownPage as BankProfilePage);
            await Idle(bank);
            // The bank form has one more entry than the card form, and its first two texts are the
            // bank name and the CBU.
            await SendAsync(api, bank, new[] { "Banco Ejemplo", "2850590940090418135201", "Juan", "Pérez", "28123456", "351", "5551234" }, 2);
            Assert.Equal("2850590940090418135201", api.Estado.SolicitudesDebito[1].Cuenta.CBU);
            Assert.Equal(1002, api.Estado.SolicitudesDebito[1].Unidad);
        }
    }
}
