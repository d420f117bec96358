/*
 * Runs the profile and filter managers, as PerfilFiltroModulo wires them, against a local server
 * that PerfilSqlServer starts on a free port for each test instance. The constructor builds the
 * container and one lifetime scope. Every test resolves both managers from that scope, and Dispose
 * tears down the scope, the container and the server in that order. The tests cover reading values
 * by property name and id, per-user updates, reuse of an existing property, a filter round trip
 * and reads of things never saved.
 */
using Autofac;
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Filtros;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using BRILATIA.Framework.Perfil.Interfaces;
using BRILATIA.Melvanix.Core.Entities.Filters;
using SqlServer.Perfil;
using System;
using System.Threading.Tasks;
using Xunit;

namespace Perfil.Tests
{
    /// <summary>
    /// Los managers de perfil y filtros como los une PerfilFiltroModulo, contra el stand-in de SQL Server
    /// </summary>
    public class PerfilTests : IDisposable
    {
        private readonly PerfilSqlServer _servidor = new PerfilSqlServer();
        private readonly IContainer _container;
        private readonly ILifetimeScope _scope;

        public PerfilTests()
        {
            // Port 0 lets the server pick a free port, and the port it returns goes into the
            // connection string.
            var puerto = _servidor.Start(0);
            var builder = new ContainerBuilder();
            builder.RegisterModule(new PerfilFiltroModulo
            {
                PerfilGeneralConfig = new PerfilGeneralConfig
                {
                    ConnectionString = $"Server=127.0.0.1,{puerto};Database=Perfil;User Id=perfil;Password=perfil;Encrypt=False;Connect Timeout=5"
                }
            });
            _container = builder.Build();
            _scope = _container.BeginLifetimeScope();
        }

        /// <summary>
        /// The scope goes before the container it belongs to, and the server goes last, after
        /// everything that may hold a connection to it.
        /// </summary>
        public void Dispose()
        {
            _scope.Dispose();
            _container.Dispose();
            _servidor.Dispose();
        }

        /// <summary>
        /// Resolved on each access from the shared scope.
        /// </summary>
        private IPerfilManager PerfilManager => _scope.Resolve<IPerfilManager>();
        private IPerfilFiltroManager FiltroManager => _scope.Resolve<IPerfilFiltroManager>();

        [Fact]
        public async Task UnValorGuardadoSeLeePorNombreYPorIdDePropiedad()
        {
            // Saving a value under a property name also yields the property id, so the same row
            // can then be read back both ways.
            var guardado = await PerfilManager.CrearAsync("RennoVik.Perfil.Idioma", "es-AR", 42);

            var porNombre = await PerfilManager.ObtenerPorUsuarioAsync(42, "RennoVik.Perfil.Idioma");
            var porId = await PerfilManager.ObtenerPorUsuarioAsync(42, guardado.PropiedadId);

            Assert.Equal("es-AR", guardado.Valor);
            foreach (var leido in new[] { porNombre, porId })
            {
                Assert.Equal(guardado.PropiedadValorId, leido.PropiedadValorId);
                Assert.Equal(guardado.PropiedadId, leido.PropiedadId);
                Assert.Equal(42, leido.UsuarioId);
                Assert.Equal("es-AR", leido.Valor);
            }
        }

        [Fact]
        public async Task GuardarDeNuevoActualizaElValorDelUsuarioSinTocarElDeOtro()
        {
            var primero = await PerfilManager.CrearAsync("RennoVik.Perfil.Tema", "claro", 1);
            await PerfilManager.CrearAsync("RennoVik.Perfil.Tema", "oscuro", 2);
            var segundo = await PerfilManager.CrearAsync("RennoVik.Perfil.Tema", "alto contraste", 1);

            // Saving again for user 1 keeps the same value id, so the existing row is updated and
            // user 2's value stays separate.
            Assert.Equal(primero.PropiedadValorId, segundo.PropiedadValorId);
            Assert.Equal("alto contraste", (await PerfilManager.ObtenerPorUsuarioAsync(1, "RennoVik.Perfil.Tema")).Valor);
            Assert.Equal("oscuro", (await PerfilManager.ObtenerPorUsuarioAsync(2, "RennoVik.Perfil.Tema")).Valor);
        }

        [Fact]
        public async Task CrearUnaPropiedadQueYaExisteDevuelveLaMisma()
        {
            var creada = await PerfilManager.CrearAsync("RennoVik.Perfil.Notificaciones");
            var otra = await PerfilManager.CrearAsync(new Propiedad { Nombre = "RennoVik.Perfil.Zona" });
            // A second create with an existing name returns that property's id, while a new name
            // gets its own id.
            var repetida = await PerfilManager.CrearAsync("RennoVik.Perfil.Notificaciones");

            Assert.Equal("RennoVik.Perfil.Notificaciones", creada.Nombre);
            // Here NombreSinPrefijo leaves only the last dotted segment.
            Assert.Equal("Notificaciones", creada.NombreSinPrefijo);
            Assert.NotEqual(creada.PropiedadId, otra.PropiedadId);
            Assert.Equal(creada.PropiedadId, repetida.PropiedadId);
        }

        [Fact]
        public async Task UnFiltroGuardadoSeCargaIgual()
        {
            var filtro = new NotificacionFilter
            {
                UsuarioId = 42,
                NotificacionEstadoTipoId = 2,
                FechaDesde = new DateTime(2026, 11, 1),
                FechaHasta = new DateTime(2026, 11, 30),
                PalabrasABuscar = "corte de agua",
                PageSize = 20
            };

            Assert.True(await FiltroManager.GuardarAsync(42, "Melvanix.Notificaciones.Filtro", filtro));
            var cargado = await FiltroManager.ObtenerAsync<NotificacionFilter>(42, "Melvanix.Notificaciones.Filtro");

            // Saving marks the filter as up to date, and the loaded copy must match it by hash as
            // well as by the individual fields checked.
            Assert.True(filtro.EstaActualizado);
            Assert.Equal(filtro.Hash, cargado.Hash);
            Assert.Equal("corte de agua", cargado.PalabrasABuscar);
            Assert.Equal(new DateTime(2026, 11, 30), cargado.FechaHasta);
        }

        [Fact]
        public async Task LoQueNuncaSeGuardoSeLeeVacio()
        {
            await PerfilManager.CrearAsync("RennoVik.Perfil.Idioma", "es-AR", 42);

            // Null is returned, not thrown, for a user with no value, for a property never
            // created, and for a filter key never saved.
            Assert.Null(await PerfilManager.ObtenerPorUsuarioAsync(7, "RennoVik.Perfil.Idioma"));
            Assert.Null(await PerfilManager.ObtenerPorUsuarioAsync(42, "RennoVik.Perfil.Moneda"));
            Assert.Null(await FiltroManager.ObtenerAsync<NotificacionFilter>(42, "Melvanix.Notificaciones.Filtro"));
        }

        [Theory]
        [InlineData(0, "Melvanix.Notificaciones.Filtro")]
        [InlineData(42, "")]
        public async Task UnFiltroSinUsuarioOSinClaveNoSeGuarda(int usuarioId, string clave)
        {
            // User id 0 or an empty key throws ArgumentException even with a live server behind
            // the manager.
            await Assert.ThrowsAsync<ArgumentException>(() => FiltroManager.GuardarAsync(usuarioId, clave, "{}"));
        }
    }
}
