/*
 * Exercises the Google, Facebook, Microsoft and Apple profile services through ISocialStrategy.
 * SocialProvidersHandler answers every request sent by factory-made clients and also issues the
 * tokens the tests use. Each test resolves the strategy from a container built by
 * SocialAutofacModule plus an IHttpClientFactory whose primary handler is that handler, then picks
 * a service by provider name. It checks user details read from a token, token validation and the
 * Google profile call.
 */
using Autofac;
using BRILATIA.Framework.Social;
using BRILATIA.Framework.Social.Apple;
using BRILATIA.Framework.Social.Entities;
using BRILATIA.Framework.Social.Facebook;
using BRILATIA.Framework.Social.Facebook.Interfaces;
using BRILATIA.Framework.Social.Google;
using BRILATIA.Framework.Social.Google.Interfaces;
using BRILATIA.Framework.Social.Interfaces;
using BRILATIA.Framework.Social.Microsoft;
using Microsoft.Extensions.DependencyInjection;
using Social.Providers;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Social.Tests
{
    // Google's token check (Google.Apis.Auth fetches Google's certificates itself) and Apple's
    // (its own new HttpClient() to Apple's keys) need the providers themselves and are not run here.
    public class SocialStrategyTests : IDisposable
    {
        /// <summary>
        /// Issuing and validating an Apple token both use this client id.
        /// </summary>
        private const string AppleClientId = "com.rennovik.app";

        private readonly SocialProvidersHandler _proveedores = new();
        private readonly SocialProviderUser _usuario = new()
        {
            Id = "108234567890",
            FirstName = "María",
            LastName = "Gómez",
            Email = "maria.gomez@correo.example",
            Picture = "https://correo.example/fotos/maria.png"
        };
        private readonly IContainer _container;

        public SocialStrategyTests()
        {
            // Los servicios como los une su módulo, con la fábrica de HttpClient del programa sobre el stand-in
            var builder = new ContainerBuilder();
            builder.RegisterModule(new SocialAutofacModule());
            // ConfigurePrimaryHttpMessageHandler makes every client this factory creates send its
            // requests to _proveedores.
            builder.RegisterInstance(new ServiceCollection()
                .AddHttpClient()
                .ConfigureHttpClientDefaults(b => b.ConfigurePrimaryHttpMessageHandler(() => _proveedores))
                .BuildServiceProvider()
                .GetRequiredService<IHttpClientFactory>());
            _container = builder.Build();
        }

        public void Dispose() => _container.Dispose();

        /// <summary>
        /// Any name other than the three listed falls through to the Apple service.
        /// </summary>
        private ISocialService Servicio(string proveedor)
        {
            var strategy = _container.Resolve<ISocialStrategy>();
            return proveedor switch
            {
                "google" => strategy.Get<GoogleProfileService>(),
                "facebook" => strategy.Get<FacebookProfileService>(),
                "microsoft" => strategy.Get<MicrosoftProfileService>(),
                _ => strategy.Get<AppleProfileService>()
            };
        }

        /// <summary>
        /// Apple gets an ID token bound to the client id, and the other providers get a plain
        /// issued token.
        /// </summary>
        private string Token(string proveedor) =>
            proveedor == "apple" ? _proveedores.IssueAppleIdToken(_usuario, AppleClientId) : _proveedores.IssueToken(proveedor, _usuario);

        /// <summary>
        /// For Apple the first name is expected to be the email's part before the at sign, the last
        /// name a placeholder, and the id and image empty. The others return the full name and id,
        /// with the image present for Google, null for Facebook and empty for Microsoft.
        /// </summary>
        [Theory]
        [InlineData("google", "María", "Gómez", "108234567890", "https://correo.example/fotos/maria.png")]
        [InlineData("facebook", "María", "Gómez", "108234567890", null)]
        [InlineData("microsoft", "María", "Gómez", "108234567890", "")]
        [InlineData("apple", "maria.gomez", "[S/D]", "", "")]
        public async Task LosDatosDelUsuarioSalenDelTokenDeCadaProveedor(string proveedor, string nombre, string apellido, string socialId, string imagen)
        {
            var user = await Servicio(proveedor).GetUserDetailsFromTokenAsync(Token(proveedor));

            Assert.Equal((nombre, apellido, "maria.gomez@correo.example", socialId, imagen, proveedor),
                (user.FirstName, user.LastName, user.Email, user.SocialId, user.ImageUrl, user.Provider));
        }

        [Theory]
        [InlineData("google")]
        [InlineData("facebook")]
        [InlineData("microsoft")]
        public async Task UnTokenAjenoNoDaUnUsuario(string proveedor)
        {
            Task<SocialUser> datos = Servicio(proveedor).GetUserDetailsFromTokenAsync($"{proveedor}-token-ajeno");

            // An unknown token makes the Google service throw HttpRequestException, while Facebook
            // and Microsoft return null.
            if (proveedor == "google")
                await Assert.ThrowsAsync<HttpRequestException>(() => datos);
            else
                Assert.Null(await datos);
        }

        [Fact]
        public async Task ElPerfilDeGoogleSaleDelTokenDeAcceso()
        {
            var google = (IGoogleProfileService)Servicio("google");

            var perfil = await google.GetProfileAsync(Token("google"));

            // UsernameGeneric is the provider name and social id joined by a dash.
            Assert.Equal(("María", "Gómez", "maria.gomez@correo.example", "google-108234567890"),
                (perfil.GivenName, perfil.FamilyName, perfil.Email, perfil.UsernameGeneric));
        }

        [Theory]
        [InlineData("facebook", true)]
        [InlineData("facebook-app", true)]
        [InlineData("facebook-app", false)]
        [InlineData("microsoft", true)]
        [InlineData("microsoft", false)]
        public async Task UnTokenEmitidoPorElProveedorEsValidoYUnoAjenoNo(string forma, bool emitido)
        {
            // The part before the dash picks the provider. So facebook-app selects the Facebook
            // service but calls the overload that takes the app id and secret.
            string proveedor = forma.Split('-')[0];
            string token = emitido ? Token(proveedor) : $"{proveedor}-token-ajeno";

            bool valido = forma == "facebook-app"
                ? await ((IFacebookProfileService)Servicio(proveedor)).ValidateTokenAsync(token, _proveedores.FacebookAppId, _proveedores.FacebookAppSecret)
                : await Servicio(proveedor).ValidateTokenAsync(token);

            Assert.Equal(emitido, valido);
        }

        [Fact]
        public async Task UnTokenDeAppleVencidoSeRechazaSinConsultarAApple()
        {
            // A token whose lifetime ended five minutes ago must fail validation even with the
            // right client id.
            string vencido = _proveedores.IssueAppleIdToken(_usuario, AppleClientId, TimeSpan.FromMinutes(-5));

            Assert.False(await Servicio("apple").ValidateTokenAsync(vencido, AppleClientId));
        }
    }
}
