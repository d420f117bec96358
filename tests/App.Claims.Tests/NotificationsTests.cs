using System.Linq;
using System.Threading.Tasks;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Notifications.Views;
using RennoVik.App.UI.Units.Views;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Claims.Tests.Phone;

namespace RennoVik.App.Claims.Tests
{
    public class NotificationsTests
    {
        // Juan has 2 unread of 3, each with its subject and text (10 "Nueva factura" → debt summary of unit 1001, 11 a link,
        // 12 read, with no action). After login the bell (Mis Unidades) shows 2; the list "2 SIN LEER"; opening 11 shows it,
        // marks it read and the bell falls to 1; SIGUIENTE/ANTERIOR move to 12 (no IR) and back, and on to 10 (read too, bell
        // gone); IR on 10 (unit Local picked) selects unit 1001 and opens its debt summary; ELIMINAR on 12 removes it from the
        // list and the server.
        [Fact]
        public async Task BellListDetailNextPreviousActionAndDelete()
        {
            await using var api = await LogInAsync();
            await Tap(await Shown<UserHomePage>(), "Mis Unidades");
            var myUnits = await Shown<MyUnitsPage>();
            Assert.Equal("2", Bell(myUnits));
            await Tap(myUnits, "Mis Unidades");
            // Unit 1002 is picked first, so IR on notification 10 is seen to switch the selection
            // to 1001.
            await Tap(await PopupWith("Local (1002)"), "Local (1002)");

            Tap(BellCount(myUnits));
            var list = await Shown<NotificationsPage>();
            await Until(() => Texts(list).Contains("2 SIN LEER"));
            Assert.Contains("Nueva factura", Texts(list));
            // These are the server's own records keyed by id, so the asserts below see Leido
            // change as the app reports reads.
            var mensaje = api.Estado.Notificaciones.ToDictionary(m => m.MensajeId.Value);

            await Tap(list, mensaje[11].FechaFormateada);
            var detail = await Shown<NotificationDetailPage>();
            // Opening 11 marks it read, and the bell falls from 2 to 1.
            await Until(() => mensaje[11].Leido == true && Bell(detail) == "1");
            Assert.Contains(mensaje[11].HoraFormateada, Texts(detail));
            Assert.Contains("Corte programado", Texts(detail));
            Assert.Contains("El jueves habrá un corte programado de 8 a 14 hs en barrio Centro.", Texts(detail));
            Assert.Contains("IR", Texts(detail));
            await Tap(detail, "SIGUIENTE");
            await Until(() => Texts(detail).Contains(mensaje[12].FechaFormateada));
            Assert.DoesNotContain("IR", Texts(detail));
            await Tap(detail, "ANTERIOR");
            await Until(() => Texts(detail).Contains(mensaje[11].FechaFormateada));
            Assert.Contains("IR", Texts(detail));
            await Tap(detail, "ANTERIOR");
            // Going back past 11 reaches 10; reading it leaves nothing unread, so the bell shows
            // no count.
            await Until(() => Texts(detail).Contains(mensaje[10].FechaFormateada) && mensaje[10].Leido == true && Bell(detail) == null);

            // Hardware back returns to the same list instance, which must refresh its unread
            // header.
            Application.Current.SendBackButtonPressed();
            Assert.Same(list, await Shown<NotificationsPage>());
            await Until(() => !Texts(list).Any(t => t.Contains("SIN LEER")));
            await Tap(list, "ELIMINAR", 2);
            // Each row has its own ELIMINAR, so one row fewer leaves two.
            await Until(() => Texts(list).Count(t => t == "ELIMINAR") == 2);
            Assert.DoesNotContain(mensaje[12].FechaFormateada, Texts(list));
            Assert.DoesNotContain(api.Estado.Notificaciones, m => m.MensajeId == 12);

            await Tap(list, mensaje[10].FechaFormateada);
            detail = await Shown<NotificationDetailPage>();
            await Until(() => Texts(detail).Contains(mensaje[10].FechaFormateada));
            await Tap(detail, "IR");
            await Shown<DebtBalancePage>();
            // IR selects the notification's unit in place of Local, which was picked earlier.
            Assert.Equal(1001, App.ActualUser.SelectedUnit.Numero);
        }
    }
}
