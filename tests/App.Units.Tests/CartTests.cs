/*
 * Drives the shopping cart screens through the running app against the API server. Casa's three
 * unpaid invoices are put in the first client's cart before login, and the cart is opened from the
 * title bar. The tests then remove items or pay through the gateway page. After each step, the
 * server state in api.Estado is compared with what the screen shows.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.ShoppingCart.Views;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Units.Tests.Phone;

namespace RennoVik.App.Units.Tests
{
    public class CartTests
    {
        /// <summary>
        /// Invoice numbers that appear as label texts on the cart page, and by which its rows are
        /// found.
        /// </summary>
        static readonly string[] Owed = { "FC-0001-00010877", "FC-0001-00011502", "FC-0001-00012120" };

        // Logs in with Casa's three unpaid invoices in the cart, and opens the cart from the title bar
        static async Task<ShoppingCartPage> OpenCartAsync(ApiServer api)
        {
            // The cart is filled under the state's Cerrojo lock and before login, so the first
            // cart load already has all three items.
            lock (api.Estado.Cerrojo)
                api.Estado.CarritoDe(api.Estado.Clientes[0]).Items.AddRange(Owed.Select(f => new ItemCarrito { Unidad = 1001, Factura = f }));
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var myUnits = await SelectUnitAsync("Casa");
            await Tap(Named<Label>(TitleBar(myUnits), "NotificationCountShoppingCart"));
            var page = await Until(() => Application.Current.ShownPage as ShoppingCartPage);
            // Until returns once the probe gives non-null; "" marks that all three labels are
            // shown.
            await Until(() => Owed.All(f => Label(page, f) != null) ? "" : null);
            return page;
        }

        // The cart's items and total; one removed, then all after the confirm
        [Fact]
        public async Task Cart()
        {
            await using var api = StartApi();
            var page = await OpenCartAsync(api);
            // The total shown with all three invoices.
            Assert.NotNull(Label(page, "33.540,85"));

            // Climbs from the invoice label to the element directly under the CollectionView, that
            // is, the row, and taps its only CachedImage.
            Element row = Label(page, Owed[2]);
            while (!(row.Parent is CollectionView)) row = row.Parent;
            await Tap(row.Descendants().OfType<FFImageLoading.Forms.CachedImage>().Single());
            // Waits for both effects: the third invoice's label gone and the total shown as
            // 21.650,85.
            await Until(() => Label(page, Owed[2]) == null && Label(page, "21.650,85") != null ? "" : null);
            Assert.Equal(2, api.Estado.CarritoDe(api.Estado.Clientes[0]).Items.Count);

            // Taps the first CachedImage on the page for which Shown holds, then confirms in the
            // popup, which empties the cart.
            await Tap(page.Descendants().OfType<FFImageLoading.Forms.CachedImage>().First(Shown));
            await Tap(Label(await Until(() => Popup as ConfirmPopup), "CONFIRMAR"));
            await Until(() => Label(page, "TU CARRITO ESTÁ VACÍO"));
            Assert.Null(Label(page, Owed[0]));
            Assert.Empty(api.Estado.CarritoDe(api.Estado.Clientes[0]).Items);
        }

        // PAGAR opens the gateway; its approved, rejected or pending end leads to PayoutConfirmPage with
        // that status, and the cart count is 0
        [Theory]
        [InlineData("aprobar", "PagoAprobado", "APROBADO.")]
        [InlineData("rechazar", "PagoRechazado", "Tu pago fue RECHAZADO,")]
        [InlineData("pendiente", "PagoPendiente", "PENDIENTE.")]
        public async Task Payout(string action, string status, string shown)
        {
            await using var api = StartApi();
            var cart = await OpenCartAsync(api);
            await Tap(Label(cart, "PAGAR"));
            var page = await Until(() => Application.Current.ShownPage as PayoutPage);
            var web = page.Descendants().OfType<WebView>().Single();
            // Waits until the web view has a URL; Idle then lets the page finish before the
            // transaction is read.
            var gateway = await Until(() => (web.Source as UrlWebViewSource)?.Url);
            await Idle(page);
            var transaction = api.Estado.Transacciones.Single();
            // The gateway URL is the server's url, "pasarela/", then the transaction's
            // ReferenciaExterna.
            Assert.Equal(api.Url + "pasarela/" + transaction.ReferenciaExterna, gateway);

            // the user pays on the gateway's page, which sends the web view to its return address
            using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var answer = await browser.GetAsync(gateway + "/" + action);
            // Location may be relative, so it is resolved against the gateway URL.
            web.NavigateTo(new Uri(new Uri(gateway), answer.Headers.Location).ToString());

            var confirm = await Until(() => Application.Current.ShownPage as PayoutConfirmPage);
            await Until(() => Label(confirm, shown));
            Assert.Equal(status, transaction.Estado);
            Assert.Equal("0", Named<Label>(TitleBar(confirm), "NotificationCountShoppingCart").Text);
            Assert.Equal(0, App.ActualUser.NotificationItems);
            // Only approved and pending payments are checked for an emptied cart.
            if (status != "PagoRechazado") Assert.Empty(api.Estado.CarritoDe(api.Estado.Clientes[0]).Items);
        }
    }
}
