using Autofac;
using BRILATIA.Framework.Social;
using BRILATIA.Framework.Social.Apple;
using BRILATIA.Framework.Social.Entities;
using BRILATIA.Framework.Social.Facebook;
using BRILATIA.Framework.Social.Google;
using BRILATIA.Framework.Social.Interfaces;
using BRILATIA.Framework.Social.Microsoft;
using Microsoft.Extensions.DependencyInjection;
using Social.Providers;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Example
{
    /// <summary>
    /// Resuelve cada servicio por ISocialStrategy (SocialAutofacModule), valida un token emitido por el
    /// stand-in de los proveedores (stubs/Social.Providers) y muestra los datos del usuario.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            var proveedores = new SocialProvidersHandler();
            var usuario = new SocialProviderUser
            {
                Id = "108234567890",
                FirstName = "María",
                LastName = "Gómez",
                Email = "maria.gomez@correo.example",
                Picture = "https://correo.example/fotos/maria.png"
            };

            var builder = new ContainerBuilder();
            builder.RegisterModule(new SocialAutofacModule());
            // La fábrica de HttpClient del programa, con el stand-in como handler de cada cliente
            builder.RegisterInstance(new ServiceCollection()
                .AddHttpClient()
                .ConfigureHttpClientDefaults(b => b.ConfigurePrimaryHttpMessageHandler(() => proveedores))
                .BuildServiceProvider()
                .GetRequiredService<IHttpClientFactory>());

            using var container = builder.Build();
            var strategy = container.Resolve<ISocialStrategy>();

            // Google: la validación del token pasa por Google.Apis.Auth, que baja los certificados de Google por su cuenta
            await Mostrar("Google", strategy.Get<GoogleProfileService>(), proveedores.IssueToken("google", usuario), validar: false);
            await Mostrar("Facebook", strategy.Get<FacebookProfileService>(), proveedores.IssueToken("facebook", usuario), validar: true);
            await Mostrar("Microsoft", strategy.Get<MicrosoftProfileService>(), proveedores.IssueToken("microsoft", usuario), validar: true);
            // Apple: la validación del token usa su propio HttpClient contra Apple
            await Mostrar("Apple", strategy.Get<AppleProfileService>(), proveedores.IssueAppleIdToken(usuario, "com.rennovik.app"), validar: false);

            var microsoft = strategy.Get<MicrosoftProfileService>();
            Console.WriteLine($"Microsoft, token ajeno: válido = {await microsoft.ValidateTokenAsync("token-no-emitido")}");
        }

        private static async Task Mostrar(string proveedor, ISocialService servicio, string token, bool validar)
        {
            string valido = validar ? (await servicio.ValidateTokenAsync(token)).ToString() : "(no corre aquí: necesita al proveedor real)";
            SocialUser u = await servicio.GetUserDetailsFromTokenAsync(token);
            Console.WriteLine($"{proveedor} ({servicio.GetType().Name}): token válido = {valido}");
            Console.WriteLine($"    {u.FirstName} {u.LastName} <{u.Email}> id={u.SocialId} imagen={u.ImageUrl} proveedor={u.Provider}");
        }
    }
}
