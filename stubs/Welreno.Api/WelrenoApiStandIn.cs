// Stand-in for the Welreno news API that 009 (BRILATIA.Framework.Welreno.Api.Client) calls:
// GET /api/seccion/{id}/articulos/{n} answers the newest n articles of a section, read from the
// data file beside it ("DataFile", articulos.json); a section it doesn't have gets 404.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Welreno.Api
{
    public static class WelrenoApiStandIn
    {
        /// <summary>
        /// Arma la api con los argumentos dados (p. ej. "--urls http://127.0.0.1:0" para un puerto libre)
        /// </summary>
        public static WebApplication Create(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            var app = builder.Build();

            var secciones = LeerSecciones(Path.Combine(AppContext.BaseDirectory, app.Configuration["DataFile"] ?? "articulos.json"));

            app.MapGet("/api/seccion/{id:int}/articulos/{n:int}", (int id, int n) =>
                secciones.TryGetValue(id, out var articulos)
                    ? Results.Json(articulos.Take(n))
                    : Results.NotFound(new { mensaje = $"No existe la sección {id}" }));

            return app;
        }

        /// <summary>
        /// Dirección en la que escucha una vez iniciada
        /// </summary>
        public static string Address(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

        // Artículos de cada sección, del más nuevo al más viejo
        private static Dictionary<int, List<JsonElement>> LeerSecciones(string archivo)
        {
            using var documento = JsonDocument.Parse(File.ReadAllText(archivo));

            return documento.RootElement.GetProperty("secciones").EnumerateArray().ToDictionary(
                s => s.GetProperty("id").GetInt32(),
                s => s.GetProperty("articulos").EnumerateArray()
                      .OrderByDescending(a => a.GetProperty("fechaIso").GetDateTimeOffset())
                      .Select(a => a.Clone())
                      .ToList());
        }
    }
}
