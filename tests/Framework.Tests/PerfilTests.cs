/*
 * Checks how PerfilFiltroModulo wires the profile and filter managers in Autofac, and that
 * PerfilFiltroManager rejects a bad user id or key. The wiring test resolves everything within one
 * lifetime scope, where the repository and its query strategy share a single connection.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Autofac;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using BRILATIA.Framework.Perfil.Datos.Repositorios;
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Filtros;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using BRILATIA.Framework.Perfil.Interfaces;
using BRILATIA.Melvanix.Core.Entities.Filters;
using Microsoft.Data.SqlClient;
using Xunit;

namespace Framework.Tests
{
    public class PerfilTests
    {
        /// <summary>
        /// The test only resolves and compares objects built from this string.
        /// </summary>
        private const string ConnectionString = "Server=127.0.0.1,1;Database=perfil;User Id=sa;Password=x;TrustServerCertificate=True";

        [Fact]
        public void PerfilFiltroModulo_arma_el_manager_con_la_conexion_y_estrategia_de_brilatia_perfil()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new PerfilFiltroModulo { PerfilGeneralConfig = new PerfilGeneralConfig { ConnectionString = ConnectionString } });
            using var container = builder.Build();
            using var scope = container.BeginLifetimeScope();

            Assert.IsType<PerfilFiltroManager>(scope.Resolve<IPerfilFiltroManager>());
            Assert.Equal(ConnectionString, scope.Resolve<IPerfilManager>().Config.ConnectionString);

            var repository = (BaseRepositoryPerfil)scope.Resolve<IPropiedadValorRepository>();
            var connection = scope.ResolveNamed<IDbConnection>("brilatia-perfil");
            Assert.IsType<SqlConnection>(connection);
            Assert.Equal(ConnectionString, connection.ConnectionString);
            // The repository, its query strategy and the named connection are the same instances
            // within this scope, so one connection serves both.
            Assert.Same(connection, repository.DbConnection);
            Assert.Same(scope.ResolveNamed<IQueryStrategy>("brilatia-perfil"), repository.QueryStrategy);
            Assert.Same(connection, repository.QueryStrategy.DbConnection);
        }

        [Theory]
        [InlineData(0, "filtro.notificaciones")]
        [InlineData(-3, "filtro.notificaciones")]
        [InlineData(7, "")]
        [InlineData(7, null)]
        public async Task PerfilFiltroManager_rechaza_usuario_o_clave_invalidos(int usuarioId, string clave)
        {
            // The manager is built with null, so an ArgumentException instead of a null reference
            // shows the user id and key are rejected on their own. Zero or negative ids and empty
            // or null keys all throw for both the raw JSON overload and the filter-object
            // overload.
            var manager = new PerfilFiltroManager(null);

            await Assert.ThrowsAsync<ArgumentException>(() => manager.GuardarAsync(usuarioId, clave, "{}"));
            await Assert.ThrowsAsync<ArgumentException>(() => manager.GuardarAsync(usuarioId, clave, new NotificacionFiltroFilter()));
        }
    }
}
