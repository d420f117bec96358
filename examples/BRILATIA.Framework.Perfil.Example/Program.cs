/*
 * Runs a round trip against the profile store for one user. An Autofac scope resolves the profile
 * manager, which writes the language property and reads it back. The filter manager then saves a
 * notification filter under a key and loads it typed. The same key is also read through the
 * profile manager, so the filter is printed both as stored and as loaded. A failed save, or a null
 * result from the first read-back, ends with exit code 1; a full run returns 0.
 */
using Autofac;
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Filtros;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using BRILATIA.Framework.Perfil.Interfaces;
using BRILATIA.Melvanix.Core.Entities.Filters;
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil.Example
{
    /// <summary>
    /// Guarda y vuelve a leer una propiedad del perfil de un usuario y un filtro autoguardable, con los
    /// managers que une PerfilFiltroModulo. La cadena de conexión sale de appsettings.json (BRILATIA:Perfil:ConnectionString).
    /// Uso: dotnet run -- [usuarioId]
    /// </summary>
    public static class Program
    {
        private const string PropiedadIdioma = "RennoVik.Perfil.Idioma";
        private const string ClaveFiltro = "Melvanix.Notificaciones.Filtro";

        public static async Task<int> Main(string[] args)
        {
            IConfiguration config = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();

            // A command-line argument wins over the UsuarioId setting; a non-numeric value throws
            // FormatException, and a missing setting makes int.Parse throw ArgumentNullException.
            int usuarioId = args.Length > 0 ? int.Parse(args[0]) : int.Parse(config["UsuarioId"]);

            var builder = new ContainerBuilder();
            // The connection string is set on the module before it is registered, so it is in
            // place when the container is built.
            builder.RegisterModule(new PerfilFiltroModulo
            {
                PerfilGeneralConfig = new PerfilGeneralConfig { ConnectionString = config["BRILATIA:Perfil:ConnectionString"] }
            });

            // Using declarations dispose in reverse order, so the scope is released before the
            // container when Main ends.
            using var container = builder.Build();
            using var scope = container.BeginLifetimeScope();

            var perfilManager = scope.Resolve<IPerfilManager>();
            var guardado = await perfilManager.CrearAsync(PropiedadIdioma, "es-AR", usuarioId);
            var leido = await perfilManager.ObtenerPorUsuarioAsync(usuarioId, PropiedadIdioma);
            // A null from either call counts as failure; the property is printed only after both
            // the write and the read-back return a value.
            if (guardado is null || leido is null)
            {
                Console.WriteLine($"No se pudo guardar o leer la propiedad {PropiedadIdioma}.");
                return 1;
            }
            Console.WriteLine($"Propiedad {PropiedadIdioma} (PropiedadId {leido.PropiedadId}) del usuario {leido.UsuarioId}: {leido.Valor} (PropiedadValorId {leido.PropiedadValorId})");

            var filtroManager = scope.Resolve<IPerfilFiltroManager>();
            var filtro = new NotificacionFilter
            {
                UsuarioId = usuarioId,
                NotificacionEstadoTipoId = 2,
                FechaDesde = new DateTime(2026, 11, 1),
                FechaHasta = new DateTime(2026, 11, 30),
                PalabrasABuscar = "corte de agua",
                PageSize = 20
            };
            // A false result stops the run before the load, so the typed read below only happens
            // after a successful save.
            if (!await filtroManager.GuardarAsync(usuarioId, ClaveFiltro, filtro))
            {
                Console.WriteLine($"No se pudo guardar el filtro {ClaveFiltro}.");
                return 1;
            }
            var cargado = await filtroManager.ObtenerAsync<NotificacionFilter>(usuarioId, ClaveFiltro);
            // Reads the filter's key through the profile manager, which shows the value stored for
            // that key alongside the typed copy.
            var json = await perfilManager.ObtenerPorUsuarioAsync(usuarioId, ClaveFiltro);
            Console.WriteLine($"Filtro {ClaveFiltro} guardado: {json.Valor}");
            Console.WriteLine($"Filtro cargado: usuario {cargado.UsuarioId}, estado {cargado.NotificacionEstadoTipoId}, " +
                              $"desde {cargado.FechaDesde:dd/MM/yyyy} hasta {cargado.FechaHasta:dd/MM/yyyy}, " +
                              $"buscar \"{cargado.PalabrasABuscar}\", orden {cargado.ColumnaAOrdenar}, página de {cargado.PageSize}");
            return 0;
        }
    }
}
