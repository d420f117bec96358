/*
 * Runs IWelrenoApiClient, as its Autofac module wires it, against a local HTTP app from
 * WelrenoApiStandIn, and captures the client's Serilog output by acting as the log sink itself.
 * InitializeAsync starts the app on a free port, points the client at its address and supplies the
 * logger and IHttpClientFactory. DisposeAsync releases the container before the app. The tests
 * check article mapping, argument validation and server errors, and each one asserts what was
 * logged.
 */
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Welreno.Api;
using Welreno.Api.Client;
using Welreno.Api.Client.Interfaces;
using Xunit;

namespace Welreno.Tests
{
    public class WelrenoApiClientTests : IAsyncLifetime, ILogEventSink
    {
        private WebApplication _api;
        private readonly List<LogEvent> _errores = new();
        private IContainer _container;

        public async Task InitializeAsync()
        {
            // Port 0 lets the app bind a free port, and Address then reads the one actually bound.
            _api = WelrenoApiStandIn.Create("--urls", "http://127.0.0.1:0");
            await _api.StartAsync();

            // El cliente como lo une su módulo, con lo que el programa le da: logger y fábrica de HttpClient
            var builder = new ContainerBuilder();
            builder.RegisterModule(new WelrenoApiClientAutofacModule
            {
                Configuration = new WelrenoApiClientConfiguration { Url = WelrenoApiStandIn.Address(_api) }
            });
            // The logger writes to this class's Emit, so every event the client logs lands in
            // _errores.
            builder.RegisterInstance(new LoggerConfiguration().WriteTo.Sink(this).CreateLogger()).As<ILogger>();
            builder.RegisterInstance(new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<IHttpClientFactory>());
            _container = builder.Build();
        }

        public async Task DisposeAsync()
        {
            _container.Dispose();
            await _api.DisposeAsync();
        }

        /// <summary>
        /// Events of every level are collected, not only errors, so the assertions check the level
        /// themselves.
        /// </summary>
        void ILogEventSink.Emit(LogEvent logEvent) => _errores.Add(logEvent);

        private IWelrenoApiClient Cliente => _container.Resolve<IWelrenoApiClient>();

        [Fact]
        public async Task LasNoticiasDeUnaSeccionVuelvenMapeadasHastaLaCantidadPedida()
        {
            var articulos = await Cliente.GetArticlesFromSectionAsync(1, 3);

            // Asking for 3 returns exactly 3 article ids, in the order the app serves them.
            Assert.Equal(new[] { 10495, 10481, 10467 }, articulos.Select(a => a.ArticleId));
            var a = articulos[0];
            Assert.Equal("App", a.Lead);
            Assert.Equal("Los reclamos ahora se siguen desde el celular", a.Title);
            Assert.Equal("Cada reclamo muestra su estado y las novedades del trámite.", a.Subtitle);
            Assert.StartsWith("Desde la sección Reclamos", a.Content);
            Assert.Equal("09/12/2026", a.Date);
            Assert.Equal("2026-12-09T17:45:00-03:00", a.DateIso);
            // The date appears in three forms: day-first numeric, ISO with offset, and spelled out
            // in Spanish.
            Assert.Equal("9 de diciembre de 2026", a.DateFormatted);
            Assert.Equal("https://welreno.example/noticias/10495", a.Link);
            Assert.Empty(_errores);
        }

        [Theory]
        [InlineData(0, 3, "SectionId is invalid")]
        [InlineData(2, 0, "PageSize is invalid")]
        public async Task UnaSeccionOCantidadInvalidaSeRechazaYSeRegistra(int seccionId, int cantidad, string mensaje)
        {
            var ex = await Assert.ThrowsAsync<ArgumentException>(() => Cliente.GetArticlesFromSectionAsync(seccionId, cantidad));

            Assert.Equal(mensaje, ex.Message);
            // An invalid argument both throws and logs exactly one error event.
            Assert.Equal(LogEventLevel.Error, Assert.Single(_errores).Level);
        }

        [Fact]
        public async Task UnErrorDelServidorDevuelveNullYSeRegistra()
        {
            var articulos = await Cliente.GetArticlesFromSectionAsync(9, 3);

            // A server failure becomes null instead of an exception, and the single logged error
            // names the section id.
            Assert.Null(articulos);
            var error = Assert.Single(_errores);
            Assert.Equal(LogEventLevel.Error, error.Level);
            Assert.Contains("sectionId=9", error.RenderMessage());
        }
    }
}
