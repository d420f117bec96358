/*
 * Runs the push registration service against a started API server and checks the installation the
 * server keeps for the phone through register, token refresh and deregister. The nested Phone
 * gives a fixed device id and a token the test changes between calls.
 */
using System.Threading.Tasks;
using BRILATIA.Framework.Azure.NotificationHub.Models;
using RennoVik.Api;
using RennoVik.App.Services;
using RennoVik.App.Services.Notifications;
using RennoVik.App.Services.Notifications.Interfaces;
using Xunit;

namespace App.Core.Tests
{
    public class PushRegistrationTests : Core
    {
        /// <summary>The phone's side, as the Android head gives it: its id and the push token it was handed.</summary>
        private class Phone : IDeviceInstallationService
        {
            public string Token { get; set; }

            public bool NotificationsSupported => true;

            public string GetDeviceId() => "phone-1";

            public DeviceInstallation GetDeviceInstallation(params string[] tags)
            {
                // Built from the current Token on each call, so a refresh after the token changes
                // carries the new channel.
                var installation = new DeviceInstallation { InstallationId = GetDeviceId(), Platform = "fcm", PushChannel = Token };
                installation.Tags.AddRange(tags);
                return installation;
            }
        }

        [Fact]
        public async Task The_phone_registers_its_push_installation_follows_a_new_token_and_deregisters()
        {
            // Port 0 lets the system choose a free port; api.Url holds the address actually used.
            await using var api = ApiServer.Start("http://127.0.0.1:0");
            var phone = new Phone { Token = "token-1" };
            // Registered before the service is created and used, and it returns this same phone
            // object, so later changes to Token are seen.
            ServiceContainer.Register<IDeviceInstallationService>(() => phone);
            var registration = new NotificationRegistrationService(api.Url);

            await registration.RegisterDeviceAsync("7", "ana@correo.com");
            var installation = api.Estado.Instalaciones["phone-1"];
            Assert.Equal(("fcm", "token-1"), (installation.Platform, installation.PushChannel));
            // The tags arrive in the order they were passed to RegisterDeviceAsync.
            Assert.Equal(new[] { "7", "ana@correo.com" }, installation.Tags);

            phone.Token = "token-2";
            await registration.RefreshRegistrationAsync();
            // The id stays "phone-1", so the entry is updated in place rather than added.
            Assert.Equal("token-2", api.Estado.Instalaciones["phone-1"].PushChannel);

            await registration.DeregisterDeviceAsync();
            Assert.Empty(api.Estado.Instalaciones);
        }
    }
}
