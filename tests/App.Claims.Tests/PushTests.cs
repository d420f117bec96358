using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using RennoVik.Api;
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Notifications;
using RennoVik.App.Framework.Jobs.Interfaces;
using RennoVik.App.Services.Notifications.Interfaces;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Notifications.Views;
using RennoVik.App.UI.Units.Views;
using Xamarin.Forms;
using Xunit;
using static RennoVik.App.Claims.Tests.Phone;

namespace RennoVik.App.Claims.Tests
{
    public class PushTests
    {
        // What the Android head does around the logged-in app: FCM hands a token to the DependencyService's device
        // installation and MainActivity sends
        // "RegisterDeviceForNotifications" (home registers the installation with the user's tags); the periodic job calls
        // INotificationJob.RequestNotifications and its receiver sends "UpdateNotificationCountBell" (a new message: the bell
        // goes 2 → 3); a tap on the tray notification calls App.HandleNotificationAction (its detail opens, read: bell back to 2;
        // one no longer there says so).
        [Fact]
        public async Task HeadRegistersThePhoneFollowsTheJobAndOpensATappedNotification()
        {
            await using var api = await LogInAsync();
            DependencyService.Resolve<IDeviceInstallationService>().Token = "fcm-token-juan";   // MainActivity.OnSuccess
            MessagingCenter.Send(new GenericMessage(), "RegisterDeviceForNotifications");
            // SingleOrDefault stays null until the app registers, which keeps Until waiting. Two
            // installations would throw.
            var installation = await Until(() => api.Estado.Instalaciones.Values.SingleOrDefault());
            Assert.Equal(("fcm", "fcm-token-juan"), (installation.Platform, installation.PushChannel));
            // Tags are the user's id and email, in that order.
            Assert.Equal(new[] { "1", "juan.perez@example.com" }, installation.Tags);

            await Tap(await Shown<UserHomePage>(), "Mis Unidades");
            var myUnits = await Shown<MyUnitsPage>();
            // The server starts with two unread messages for this user.
            Assert.Equal("2", Bell(myUnits));
            // Changes to Estado are made under its Cerrojo lock.
            lock (api.Estado.Cerrojo)
                api.Estado.Notificaciones.Add(new Mensaje { MensajeId = 20, UsuarioId = 1, Asunto = "Corte", Contenido = "Corte mañana", Fecha = DateTime.Now, Leido = false, ValorInt1 = 1 });
            // The job returns the unread count, now 3, as a nullable int.
            var count = await App.ServiceProvider.GetService<INotificationJob>().RequestNotifications();
            Assert.Equal(3, count);
            // Sent by the test, as the job's receiver on the phone would send it.
            MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountBell", count.Value);
            Assert.Equal("3", Bell(myUnits));

            App.HandleNotificationAction(new PushAction { NotificacionId = "20" });
            var detail = await Shown<NotificationDetailPage>();
            var mensaje = api.Estado.Notificaciones.Single(m => m.MensajeId == 20);
            // Opening the detail marks message 20 read on the server, and the bell drops from 3 to
            // 2.
            await Until(() => Texts(detail).Contains(mensaje.FechaFormateada) && mensaje.Leido == true && Bell(detail) == "2");

            App.HandleNotificationAction(new PushAction { NotificacionId = "99" });       // a notification no longer there
            // A second detail page is required, not the one already shown.
            var missing = await Until(() => Application.Current.ShownPage is NotificationDetailPage p && p != detail ? p : null);
            await Until(() => Texts(missing).Contains("La notificación no existe"));
        }
    }
}
