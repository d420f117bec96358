/*
 * Drives the app's invoice pages end to end against a freshly started API server. Each test logs
 * in, picks a unit through Phone's helpers and opens a menu tab. It then checks what the page
 * shows, which file the launcher opened and what the server state holds. Server state in
 * api.Estado is changed under its Cerrojo lock between steps, and the page is reopened after such
 * a change so it loads again from the server. Every wait goes through Until, which polls a probe
 * until it returns non-null or the shared timeout passes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Plugin.XamarinChartJS;
using Plugin.XamarinChartJS.Models;
using RennoVik.Api;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Units.Views;
using RennoVik.App.UI.UnitPreferences.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Units.Tests.Phone;

namespace RennoVik.App.Units.Tests
{
    /// <summary>
    /// Each test owns its server through await using, so state changed in one test never reaches
    /// the next; the assembly attribute in Phone turns off parallel runs, which the shared
    /// Application.Current needs.
    /// </summary>
    public class InvoicesTests
    {
        /// <summary>
        /// Taps the menu label on My Units and waits until the shown page is of type T. Label
        /// prefers an exact text match, so a menu entry whose text contains another's still
        /// resolves; a page that never shows ends in a TimeoutException.
        /// </summary>
        static async Task<T> TabAsync<T>(MyUnitsPage myUnits, string menu) where T : Page
        {
            await Tap(Label(myUnits, menu));
            return await Until(() => Application.Current.ShownPage as T);
        }

        /// <summary>
        /// Latin-1 maps each byte to exactly one char, so the first bytes come back as a string of
        /// the same length that compares directly with a literal signature; a shorter file just
        /// gives a shorter string.
        /// </summary>
        static string Header(string path, int bytes) => Encoding.Latin1.GetString(File.ReadAllBytes(path).Take(bytes).ToArray());

        /// <summary>
        /// The launcher's list keeps files from earlier steps, so callers record this count before
        /// a tap and compare with it after.
        /// </summary>
        static int Opened => Launcher.OpenedFiles.Count;

        /// <summary>
        /// Returns the newest opened file once the count has grown past before; this relies on the
        /// tap adding its file as the last entry.
        /// </summary>
        static async Task<string> OpenedAfter(int before)
        {
            // Until needs a reference type, so true becomes "" and false becomes null, meaning
            // keep polling.
            await Until(() => Opened > before ? "" : null);
            return Launcher.OpenedFiles.Last().File.FullPath;
        }

        // The last invoice's image, its PDF opened by the launcher, and "Su unidad está al día." for a unit with none
        [Fact]
        public async Task MyInvoice()
        {
            // Disposal stops the server at the end of the test even when an assertion throws.
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var page = await TabAsync<MyInvoicePage>(await SelectUnitAsync("Casa"), "Mi Factura");
            var image = Named<FFImageLoading.Forms.CachedImage>(page, "image");
            // The image loads asynchronously, so the test waits for a FileImageSource with a path
            // instead of reading Source at once.
            var png = await Until(() => (image.Source as FileImageSource)?.File);
            Assert.EndsWith("factura_FC-0001-00012120.png", png);
            // The first four bytes must be the PNG signature, so the saved file is a real image
            // and not some other body written under that name.
            Assert.Equal("\x89PNG", Header(png, 4));

            var before = Opened;
            // Icon uses Single over the whole page, so this fails if the page shows the download
            // icon zero times or more than once.
            await Tap(Icon(page, "icon_invoice_download.png"));
            var pdf = await OpenedAfter(before);
            Assert.EndsWith("factura_FC-0001-00012120.pdf", pdf);
            // A PDF file starts with %PDF, which proves the launcher got the document itself.
            Assert.Equal("%PDF", Header(pdf, 4));

            // Marks every invoice of unit 1002 as paid while holding the server's lock, so a
            // request handled at the same moment never sees a half-changed list; the next page
            // load then finds nothing owed.
            lock (api.Estado.Cerrojo) api.Estado.Unidad(1002).Facturas.ForEach(f => f.Pagada = true);
            page = await TabAsync<MyInvoicePage>(await SelectUnitAsync("Local"), "Mi Factura");
            // Counting the alerts first lets the later check skip any alert raised before this
            // step.
            var alerts = Dialogs.Alerts.Count;
            // Waits for the view model to finish loading, so the tap acts on the data loaded after
            // the change.
            await Idle(page);
            await Tap(Icon(page, "icon_invoice_download.png"));
            await Until(() => Dialogs.Alerts.Skip(alerts).Any(a => a.Message == "Su unidad está al día.") ? "" : null);
        }

        /// <summary>
        /// The search covers all descendants of row: given a page it needs exactly one image with
        /// that source, and given a collection row it stays inside that row.
        /// </summary>
        static Element Icon(Element row, string source) =>
            row.Descendants().OfType<FFImageLoading.Forms.CachedImage>().Single(i => (i.Source as FileImageSource)?.File == source);

        /// <summary>
        /// Climbs from the matching label to the ancestor whose parent is the CollectionView, which
        /// is that item's row view. It returns null when no label matches or no CollectionView is
        /// above, and Until then keeps polling.
        /// </summary>
        static Element Row(Element page, string text)
        {
            Element row = Label(page, text);
            while (row != null && !(row.Parent is CollectionView)) row = row.Parent;
            return row;
        }

        // The owed invoices and their total; the debt summary generated after the confirm, then listed,
        // added to the cart and downloaded; where the unit may not generate one, the warning
        [Fact]
        public async Task DebtBalance()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var page = await TabAsync<DebtBalancePage>(await SelectUnitAsync("Casa"), "Generar Resumen de Deuda");
            // The first invoice number appearing marks the list as loaded, so the checks after it
            // read a loaded page without waiting again.
            await Until(() => Label(page, "FC-0001-00011502"));
            Assert.NotNull(Label(page, "FC-0001-00010877"));
            // The expected total in the app's amount format, with a dot for thousands and a comma
            // for decimals.
            Assert.NotNull(Label(page, "21.650,85"));
            // Label matches by substring, so this prefix proves the warning is absent whatever its
            // ending.
            Assert.Null(Label(page, "Su situación no permite generar"));

            await Tap(Label(page, "GENERAR RESUMEN DE DEUDA"));
            // The confirm popup only appears after the first tap, and generation runs only after
            // CONFIRMAR.
            await Tap(Label(await Until(() => Popup as ConfirmPopup), "CONFIRMAR"));
            var result = await Until(() => Popup as ResultPopup);
            Assert.NotNull(Label(result, "Su RESUMEN DE DEUDA ha sido generado correctamente."));
            await Tap(Label(result, "ACEPTAR"));
            // After ACEPTAR the list reloads with the new summary, and the owed invoice from
            // before is no longer shown.
            await Until(() => Label(page, "RD-0099-00000001"));
            Assert.Null(Label(page, "FC-0001-00011502"));

            await Tap(Icon(page, "icon_greennotificationshoppingcart.png"));
            // Reads the first client's cart straight from the server state, so this proves the add
            // reached the API and not only the screen.
            await Until(() => api.Estado.CarritoDe(api.Estado.Clientes[0]).Items.Any(i => i.Factura == "RD-0099-00000001") ? "" : null);
            var before = Opened;
            await Tap(Icon(page, "icon_invoice_download.png"));
            Assert.EndsWith("factura_RD-0099-00000001.pdf", await OpenedAfter(before));

            // María's unit may not generate one
            await using var api2 = StartApi();
            // LogInAsync clears the previous app's popups, pages, settings and cache before
            // starting against the second server, whose state is fresh.
            await LogInAsync(api2, "maria.gomez@example.com", "Maria2024");
            page = await TabAsync<DebtBalancePage>(await SelectUnitAsync("1003"), "Generar Resumen de Deuda");
            await Until(() => Label(page, "FC-0001-00020015"));
            Assert.NotNull(Label(page, "Su situación no permite generar un resumen de deuda"));
            // The page must offer no generate button at all for this unit, not just a disabled
            // one.
            Assert.Null(Label(page, "GENERAR RESUMEN DE DEUDA"));
        }

        // Invoices to pay, one added to the cart (the cart count rises), downloaded; the online invoice
        // adhered after the confirm, with the server's message
        [Fact]
        public async Task PayInvoices()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var myUnits = await SelectUnitAsync("Casa");
            // Waiting for the due-date text means the header has loaded its data before PAGA TU
            // FACTURA is tapped.
            await Until(() => Label(myUnits, "VENCE "));
            await Tap(Label(myUnits, "PAGA TU FACTURA"));
            var page = await Until(() => Application.Current.ShownPage as InvoicesPaymentPage);
            var row = await Until(() => Row(page, "FC-0001-00012120"));
            // The cart counter sits in the Shell title view and is read through its x:Name field
            // by reflection.
            var count = Named<Label>(TitleBar(page), "NotificationCountShoppingCart");
            Assert.Equal("0", count.Text);

            await Tap(Icon(row, "icon_greennotificationshoppingcart.png"));
            await Until(() => count.Text == "1" ? "" : null);
            // Single also proves the server cart holds exactly one item after one tap.
            Assert.Equal("FC-0001-00012120", api.Estado.CarritoDe(api.Estado.Clientes[0]).Items.Single().Factura);

            var before = Opened;
            // The row is looked up again rather than reusing row, so the tap goes to the item view
            // shown now.
            await Tap(Icon(await Until(() => Row(page, "FC-0001-00012120")), "icon_invoice_download.png"));
            Assert.EndsWith("factura_FC-0001-00012120.pdf", await OpenedAfter(before));

            await Tap(Label(page, "ADHERIRSE FACTURA ELECTRÓNICA"));
            await Tap(Label(await Until(() => Popup as ConfirmPopup), "CONFIRMAR"));
            var result = await Until(() => Popup as ResultPopup);
            Assert.NotNull(Label(result, "Se adhirió a la factura electrónica. La recibirá en juan.perez@example.com"));
            // Checked as soon as the result popup shows, so the server flag must already be set
            // when the message appears.
            Assert.True(api.Estado.Unidad(1001).FacturaEnLinea);
            await Tap(Label(result, "ACEPTAR"));
            // After ACEPTAR the button text changes to the adhered form.
            await Until(() => Label(page, "ADHERIDO A LA FACTURA ELECTRÓNICA"));
        }

        // The payments list with a receipt to download; the adhesion buttons follow the unit's flags
        [Fact]
        public async Task Payments()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var myUnits = await SelectUnitAsync("Casa");
            var page = await TabAsync<PaymentsPage>(myUnits, "Mis Pagos");
            var row = await Until(() => Row(page, "FC-0001-00010231"));
            var before = Opened;
            // The receipt's download is the first view in the row that carries any gesture
            // recognizer; Tap then walks up from it to a tap recognizer.
            await Tap(row.Descendants().OfType<View>().First(v => v.GestureRecognizers.Any()));
            Assert.EndsWith("factura_FC-0001-00010231.pdf", await OpenedAfter(before));
            // Enabled also checks every ancestor, so a disabled container would make this false
            // too.
            Assert.True(Enabled(await Until(() => Label(page, "ADHERIRSE FACTURA ELECTRÓNICA"))));
            await Tap(Label(page, "ADHERIRSE DÉBITO AUTOMÁTICO"));
            await Until(() => Application.Current.ShownPage as AdhereToAutomaticDebitPage);

            // Sets automatic debit on unit 1002 before it is selected, so the page loads with both
            // flags on.
            lock (api.Estado.Cerrojo) api.Estado.Unidad(1002).DebitoAutomatico = true;
            page = await TabAsync<PaymentsPage>(await SelectUnitAsync("Local"), "Mis Pagos");
            await Until(() => Row(page, "FC-0002-00004410"));
            // Both adhesion buttons show their adhered text and are disabled for this unit.
            Assert.False(Enabled(await Until(() => Label(page, "ADHERIDO A LA FACTURA ELECTRÓNICA"))));
            Assert.False(Enabled(Label(page, "ADHERIDO A DÉBITO AUTOMÁTICO")));
        }

        // The chart's periods and values are the unit's consumptions; a unit with none shows the empty state
        [Fact]
        public async Task Consumption()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var page = await TabAsync<ConsumptionsPage>(await SelectUnitAsync("Casa"), "Mi Consumo");
            var chart = page.Descendants().OfType<ChartView>().Single();
            // Config stays null until the consumptions load, so it serves as the probe.
            await Until(() => chart.Config);
            Assert.Equal(new[] { "Bim 1", "Bim 2", "Bim 3", "Bim 4", "Bim 5", "Bim 6" }, chart.Config.ChartConfig.data.labels);
            // One dataset whose values, in period order, are the unit's consumptions.
            Assert.Equal(new[] { 31, 28, 35, 40, 38, 33 }, chart.Config.ChartConfig.data.datasets.Single().data);
            Assert.Null(Label(page, "No se encontraron consumos"));

            // Emptying the list on the server leads to the empty state on the next load.
            lock (api.Estado.Cerrojo) api.Estado.Unidad(1002).Consumos.Clear();
            page = await TabAsync<ConsumptionsPage>(await SelectUnitAsync("Local"), "Mi Consumo");
            await Until(() => Label(page, "No se encontraron consumos"));
            // Shown checks IsVisible up the tree, so the chart still exists but is hidden.
            Assert.False(Shown(page.Descendants().OfType<ChartView>().Single()));
        }
    }
}
