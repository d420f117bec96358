/*
 * These tests drive the app's units screens end to end against an API started inside each test,
 * logging in as one customer and then acting only through taps, typed text and button clicks.
 * Server state in api.Estado is changed under its lock to set up each case, and read back to check
 * that the app's actions reached the server. Each step waits for the page, popup or label it
 * expects before going on, because navigation and loading finish asynchronously.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.Api.Internal.Entities;
using RennoVik.App.UI.Units.Views;
using RennoVik.App.UI.Base.Views;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Units.Tests.Phone;

namespace RennoVik.App.Units.Tests
{
    public class UnitsTests
    {
        // The unit picker searches the user's units by words; the picked one becomes the selected unit,
        // and the page, the title bar, the banner and the menu follow it
        [Fact]
        public async Task PickTheUnit()
        {
            // Disposal at the end of the test stops this API, so no server state carries over to
            // the next test.
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var page = await GoAsync<MyUnitsPage>("//main/myunits");
            // Before a unit is picked, the page offers unit selection and has no invoice entry.
            Assert.NotNull(Label(page, "Seleccionar Unidad/Alias"));
            Assert.Null(Label(page, "Mi Factura"));

            await Tap(Label(page, "Mis Unidades"));
            var popup = await Until(() => Popup as UnitSelectionPopup);
            await Until(() => Label(popup, "Casa (1001)") != null && Label(popup, "Local (1002)") != null);

            // The search box is the popup's only Entry; Single throws if a second Entry is ever
            // added.
            popup.Descendants().OfType<Entry>().Single().Text = "garage";
            Button(popup, "BUSCAR").SendClicked();
            // A word matching no unit gives the not-found message, which repeats the query.
            await Until(() => Label(popup, "No se encontraron resultados para 'garage'"));

            // A partial word is enough: "Loc" is part of the alias "Local".
            popup.Descendants().OfType<Entry>().Single().Text = "Loc";
            Button(popup, "BUSCAR").SendClicked();
            await Tap(await Until(() => Label(popup, "Local (1002)")));
            // Picking a unit closes the popup.
            await Until(() => Popup == null);

            Assert.Equal(1002, App.ActualUser.SelectedUnit.Numero);
            Assert.NotNull(Label(page, "Local (1002)"));
            Assert.NotNull(Label(page, "Mi Factura"));
            Assert.Equal("Local", Named<Label>(TitleBar(page), "bas_DescriptionUnit").Text);
            // The due date is built from today so the test does not age; a date 20 days ahead on,
            // say, 5 March reads "VENCE 25/03".
            await Until(() => Label(page, "VENCE " + DateTime.Today.AddDays(20).ToString("dd/MM")));
            Assert.NotNull(Label(page, "23.150,50"));
        }

        // The header banner shows the state the server holds for the selected unit, and its tap leads on
        [Fact]
        public async Task HeaderBanner()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var page = await SelectUnitAsync("Casa");
            // Server-side record of unit 1001; the Banner cases below change its invoices.
            var casa = api.Estado.Unidad(1001);

            // Applies one change to the server state, then leaves for the home and comes back so a
            // new MyUnitsPage is built and its header reloads from the server. It waits until the
            // header's view model is initialized and idle, and joins all texts with " | " so each
            // case can use Contains.
            async Task<string> Banner(Action change)
            {
                // The state is only changed while holding its lock, so the whole change lands as
                // one step.
                lock (api.Estado.Cerrojo) change();
                await GoAsync<RennoVik.App.UI.Home.Views.UserHomePage>("//main/userhome");
                page = await GoAsync<MyUnitsPage>("//main/myunits");
                var header = page.Descendants().OfType<HeaderInvoiceView>().Single();
                await Until(() => header.ViewModel.IsInitialized && !header.ViewModel.IsBusy);
                return string.Join(" | ", Texts(header));
            }

            // an invoice to pay: its due date and amount; the tap opens "Pagar mi Factura"
            var text = await Banner(() => { });
            Assert.Contains("PAGA TU FACTURA", text);
            Assert.Contains("VENCE " + DateTime.Today.AddDays(15).ToString("dd/MM"), text);
            Assert.Contains("11.890,00", text);
            Assert.DoesNotContain("Su unidad tiene deuda", text);
            await Tap(Label(page, "PAGA TU FACTURA"));
            await Until(() => Application.Current.ShownPage as InvoicesPaymentPage);

            // debt only: the tap opens the debt tab
            text = await Banner(() => casa.Facturas.Single(f => f.InvoiceNumber == "00012120").Pagada = true);
            Assert.Contains("Su unidad tiene deuda", text);
            await Tap(Label(page, "Su unidad tiene deuda"));
            await Until(() => Application.Current.ShownPage as DebtBalancePage);

            // up to date
            text = await Banner(() => casa.Facturas.ForEach(f => f.Pagada = true));
            Assert.Contains("Su unidad está al día", text);
            Assert.DoesNotContain("Su unidad tiene deuda", text);

            // out of service today, until the window's end
            var now = DateTime.Now;
            // A window for today's weekday from 00:00 to 23:59 contains the current time, so the
            // app is out of service until "23 : 59", and this message replaces the invoice one.
            text = await Banner(() => api.Estado.FueraDeServicio.DaysOutOfService.Add(new DaysOutOfService
            {
                DayofWeek = now.DayOfWeek,
                Hours = new() { new Hours { Since = now.Date, To = now.Date.AddHours(23).AddMinutes(59) } }
            }));
            Assert.Contains("FUERA DE SERVICIO", text);
            Assert.Contains("Estamos realizando tareas de mantenimiento hasta las 23 : 59", text);
            Assert.DoesNotContain("PAGA TU FACTURA", text);
            // the home, back on it, hides its units' shortcuts
            var home = await GoAsync<RennoVik.App.UI.Home.Views.UserHomePage>("//main/userhome");
            // While out of service, the home hides its units' shortcuts.
            await Until(() => !Named<AbsoluteLayout>(home, "HomeMyUnits").IsVisible);

            // an incomplete profile (no mobile number): the tap opens the profile
            text = await Banner(() => api.Estado.Clientes[0].MovilNumero = "");
            Assert.Contains("IMPORTANTE", text);
            Assert.DoesNotContain("FUERA DE SERVICIO", text);
            await Tap(Label(page, "Editar perfil aquí."));
            // The tap navigates through the Shell, so the test waits on its route instead of a
            // shown page.
            await Until(() => Shell.Current.CurrentState.Location.OriginalString.EndsWith("profileedit") ? "" : null);
        }

        // The registered units, unlink after the confirm, and a new alias on the server and the title bar (an alias
        // the server refuses is not shown)
        [Fact]
        public async Task RegisteredUnits()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            var myUnits = await SelectUnitAsync("Casa");
            await Tap(Label(myUnits, "Asociar/Desvincular Unidad"));
            var page = await Until(() => Application.Current.ShownPage as RegisteredUnitsPage);
            await Until(() => Label(page, "Casa (1001)") != null && Label(page, "Local (1002)") != null);

            // DESVINCULAR is looked up among the siblings of "Local (1002)", so the tap hits that
            // unit's row and not Casa's.
            await Tap(Label(page, "Local (1002)").Parent.LogicalChildren.OfType<Label>().Single(l => l.Text == "DESVINCULAR"));
            var confirm = await Until(() => Popup as ConfirmPopup);
            await Tap(Label(confirm, "CONFIRMAR"));
            // Waits until Local is gone while Casa stays, then checks that the server dropped unit
            // 1002 as well.
            await Until(() => Label(page, "Local (1002)") == null && Label(page, "Casa (1001)") != null ? "" : null);
            Assert.DoesNotContain(api.Estado.Clientes[0].Unidades, u => u.Numero == 1002);

            await Tap(Label(page, "Casa (1001)").Parent.LogicalChildren.OfType<Label>().Single(l => l.Text == "ALIAS"));
            var edit = await Until(() => Application.Current.ShownPage as EditAliasPage);
            var alias = edit.Descendants().OfType<Entry>().Single();
            // The edit page opens filled with the current alias.
            await Until(() => alias.Text == "Casa" ? "" : null);
            // This alias has 32 characters, over the 30 the refusal names.
            alias.Text = "Casa de la calle San Martín 1200";
            Button(edit, "ACEPTAR").SendClicked();
            var refused = await Until(() => Popup as ResultPopup);
            Assert.NotNull(Label(refused, "El alias no puede tener más de 30 caracteres"));
            // After the refusal the title bar still shows the old alias.
            Assert.Equal("Casa", Named<Label>(TitleBar(myUnits), "bas_DescriptionUnit").Text);
            await Tap(Label(refused, "ACEPTAR"));
            await Until(() => Popup == null ? "" : null);
            alias.Text = "Casa Centro";
            Button(edit, "ACEPTAR").SendClicked();
            var result = await Until(() => Popup as ResultPopup);
            Assert.NotNull(Label(result, "Su alias ha sido actualizado correctamente."));
            // The accepted alias is stored on the server and shown in the title bar before the
            // result popup is closed.
            Assert.Equal("Casa Centro", api.Estado.Clientes[0].Unidades.Single(u => u.Numero == 1001).Alias);
            Assert.Equal("Casa Centro", Named<Label>(TitleBar(myUnits), "bas_DescriptionUnit").Text);
            await Tap(Label(result, "ACEPTAR"));
            await Until(() => Application.Current.ShownPage as RegisteredUnitsPage);
        }

        // Associate a unit in three steps: the unit number, its owner among others, the confirm of what was entered
        [Fact]
        public async Task AssociateUnit()
        {
            await using var api = StartApi();
            await LogInAsync(api, "juan.perez@example.com", "Clave123");
            await GoAsync<Page>("//main/myunits");
            // A relative route, resolved from the myunits page reached just before.
            await Shell.Current.GoToAsync("registeredunits");
            var registered = await Until(() => Application.Current.ShownPage as RegisteredUnitsPage);
            await Until(() => Label(registered, "Local (1002)"));
            Button(registered, "ASOCIAR UNIDAD").SendClicked();
            var page = await Until(() => Application.Current.ShownPage as AssociateUnitPage);
            var entries = page.Descendants().OfType<Entry>().ToList();
            var next = Button(page, "SIGUIENTE");
            // SIGUIENTE stays disabled until a unit number is typed.
            Assert.False(next.IsEnabled);

            // an unknown unit
            entries[0].Text = "9999";
            Assert.True(next.IsEnabled);
            next.SendClicked();
            var popup = await Until(() => Popup as ResultPopup);
            Assert.NotNull(Label(popup, "La unidad ingresada es inválida"));
            await Tap(Label(popup, "ACEPTAR"));
            // The wizard stays on the first step after the invalid unit, with its SIGUIENTE button
            // visible again.
            await Until(() => Popup == null && Shown(next) ? "" : null);

            // the wrong owner, then the right one
            entries[0].Text = "1004";
            entries[1].Text = "Depto";
            next.SendClicked();
            var owners = page.Descendants().OfType<CollectionView>().Single();
            // Unit 1004 offers four possible owners.
            await Until(() => owners.ItemViews.Count == 4 ? "" : null);
            // With right true gives FERNANDEZ LUCIA, otherwise the first other owner in the list.
            string Owner(bool right) => owners.ItemsSource.Cast<RennoVik.App.Domain.Common.CheckeableItem>()
                .Select(o => o.Description).First(d => (d == "FERNANDEZ LUCIA") == right);
            async Task Confirm(bool right)
            {
                owners.SendItemTapped(owners.ItemsSource.Cast<RennoVik.App.Domain.Common.CheckeableItem>().First(o => o.Description == Owner(right)));
                // The steps' buttons share texts, so only the visible one is clicked.
                page.Descendants().OfType<Button>().Where(Shown).Single(b => b.Text == "SIGUIENTE").SendClicked();
                // The confirm step lists number, alias and owner right after the heading "3.
                // Confirme los datos".
                Assert.Equal(new[] { "1004", "Depto", Owner(right) }, Texts(page).SkipWhile(t => t != "3. Confirme los datos").Skip(1).Take(3));
                page.Descendants().OfType<Button>().Where(Shown).Single(b => b.Text == "CONFIRMAR").SendClicked();
                popup = await Until(() => Popup as ResultPopup);
            }
            await Confirm(false);
            Assert.NotNull(Label(popup, "El titular seleccionado no corresponde a la unidad"));
            await Tap(Label(popup, "ACEPTAR"));
            // After a refused owner, ANTERIOR returns to the owner step to pick again.
            page.Descendants().OfType<Button>().Where(Shown).Single(b => b.Text == "ANTERIOR").SendClicked();
            await Confirm(true);
            Assert.NotNull(Label(popup, "Su unidad \"Depto (1004)\", a nombre de FERNANDEZ LUCIA se ha registrado exitosamente."));
            await Tap(Label(popup, "ACEPTAR"));
            registered = await Until(() => Application.Current.ShownPage as RegisteredUnitsPage);
            await Until(() => Label(registered, "Depto (1004)"));
        }
    }
}
