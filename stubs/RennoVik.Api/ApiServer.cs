// Stand-in for the utility's RennoVik API: the host. Builds the minimal API (every Refit route of 012,
// connect/token and the push installations), checks the bearer token of each /api call, and lets a
// test start it in its own process on a free loopback port (ApiServer.Start("http://127.0.0.1:0")).
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace RennoVik.Api
{
    public class OpcionesApi
    {
        public string ClientId { get; set; } = "rennovik.app";
        public string ClientSecret { get; set; } = "rennovik.app.secret";
        public string Scope { get; set; } = "rennovik.api";
        public string JwtKey { get; set; } = "rennovik-api-stand-in-signing-key-0123456789";
        public int TokenSeconds { get; set; } = 86400;
        public string DataFile { get; set; } = "data/seed.json";
        /// <summary>La web de la empresa: los enlaces de los correos van a ella (la app los abre)</summary>
        public string Web { get; set; } = "https://www.utility.example";
    }

    public sealed class ApiServer : IAsyncDisposable
    {
        private ApiServer(WebApplication app) => App = app;

        public WebApplication App { get; }

        /// <summary>Dirección en la que escucha, terminada en "/" como el ApiUrl de la app</summary>
        public string Url => App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/') + "/";

        public Estado Estado => App.Services.GetRequiredService<Estado>();

        public OpcionesApi Opciones => App.Services.GetRequiredService<OpcionesApi>();

        /// <summary>Inicia la api en url (p. ej. "http://127.0.0.1:0" para un puerto libre) con el archivo de datos dado</summary>
        public static ApiServer Start(string url, string dataFile = null)
        {
            var app = Create(new[] { "--urls", url, "--hostBuilder:reloadConfigOnChange=false" }, dataFile, LogLevel.Warning);
            app.StartAsync().GetAwaiter().GetResult();
            return new ApiServer(app);
        }

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }

        public static WebApplication Create(string[] args, string dataFile = null, LogLevel? nivel = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (nivel.HasValue) builder.Logging.SetMinimumLevel(nivel.Value).AddFilter("Microsoft", nivel.Value).AddFilter("Microsoft.Hosting.Lifetime", nivel.Value);

            var opciones = new OpcionesApi();
            builder.Configuration.GetSection("Api").Bind(opciones);
            builder.Services.ConfigureHttpJsonOptions(o => Json(o.SerializerOptions));
            var json = Json(new JsonSerializerOptions(JsonSerializerDefaults.Web));
            var estado = Estado.Cargar(dataFile ?? Path.Combine(AppContext.BaseDirectory, opciones.DataFile), json);
            builder.Services.AddSingleton(opciones);
            builder.Services.AddSingleton(estado);
            builder.Services.AddSingleton<Tokens>();

            var app = builder.Build();
            app.Use(Autenticar);
            app.UseRouting();
            RutasToken.Mapear(app);
            RutasCuenta.Mapear(app);
            RutasUnidades.Mapear(app);
            RutasCarrito.Mapear(app);
            RutasReclamos.Mapear(app);
            RutasNotificaciones.Mapear(app);
            RutasInfo.Mapear(app);
            return app;
        }

        // Como la app (Refit): nombres en camelCase, enums por nombre con sólo la primera letra en minúscula ("aPP", "tEA_AGUAS")
        private static JsonSerializerOptions Json(JsonSerializerOptions o)
        {
            o.Converters.Add(new JsonStringEnumConverter(new PrimeraMinuscula()));
            o.Converters.Add(new FechaSinZona());
            return o;
        }

        // Fechas ISO sin zona horaria, como las manda la app
        private sealed class FechaSinZona : JsonConverter<DateTime>
        {
            public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => reader.GetDateTime();

            public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) =>
                writer.WriteStringValue(value.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFF", System.Globalization.CultureInfo.InvariantCulture));
        }

        private sealed class PrimeraMinuscula : JsonNamingPolicy
        {
            public override string ConvertName(string name) => char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        // Toda llamada a /api (salvo las instalaciones push, que la app hace sin token, y las versiones de /api/status,
        // que la app consulta al iniciar antes de pedir token) lleva un token vigente de esta api
        private static async Task Autenticar(HttpContext ctx, Func<Task> siguiente)
        {
            // Un valor de ruta vacío llega como "//" (api/claim//claims)
            if (ctx.Request.Path.Value.Contains("//")) ctx.Request.Path = ctx.Request.Path.Value.Replace("//", "/");
            var ruta = ctx.Request.Path;
            if (ruta.StartsWithSegments("/api") && !ruta.StartsWithSegments("/api/notifications") && !ruta.StartsWithSegments("/api/status"))
            {
                var cabecera = ctx.Request.Headers.Authorization.ToString();
                var sesion = cabecera.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                    ? ctx.RequestServices.GetRequiredService<Tokens>().Validar(cabecera.Substring(7).Trim())
                    : null;
                if (sesion == null)
                {
                    ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                ctx.Items["sesion"] = sesion;
            }
            await siguiente();
        }

        // ---- Respuestas en el formato de la app ----

        public static IResult Ok<T>(T data) =>
            Results.Json(new OperationResult<T> { IsSuccess = true, Data = data, Errors = null });

        public static IResult Ok<T>(T data, string mensaje) =>
            Results.Json(new OperationResult<T> { IsSuccess = true, Data = data, Errors = null, Messages = new List<string> { mensaje } });

        /// <summary>Operación no hecha: isSuccess false, el motivo en messages y data vacía (false donde data es un bool)</summary>
        public static IResult Falla(string mensaje, object vacio = null) =>
            Results.Json(new OperationResult<object> { IsSuccess = false, Data = vacio, Errors = null, Messages = new List<string> { mensaje } });

        /// <summary>Resultado de negocio: la operación se procesó, con éxito o no</summary>
        public static IResult Respuesta(bool exito, string mensaje, long? id = null) =>
            Results.Json(new OperationResult<RespuestaGenerica>
            {
                IsSuccess = true, Errors = null, Messages = new List<string> { mensaje },
                Data = new RespuestaGenerica { Id = id, Exito = exito, Mensaje = mensaje }
            });

        /// <summary>Rechazo: la operación no se hizo (isSuccess false y el motivo en data.mensaje y en messages)</summary>
        public static IResult Rechazo(string mensaje) =>
            Results.Json(new OperationResult<RespuestaGenerica>
            {
                IsSuccess = false, Errors = null, Messages = new List<string> { mensaje },
                Data = new RespuestaGenerica { Exito = false, Mensaje = mensaje }
            });

        /// <summary>Ejecuta f con el cliente del token (403 si es el token de la aplicación) y el estado tomado</summary>
        public static IResult ConCliente(HttpContext ctx, Func<Estado, Cliente, IResult> f)
        {
            var estado = ctx.RequestServices.GetRequiredService<Estado>();
            var sesion = ctx.Items["sesion"] as Sesion;
            lock (estado.Cerrojo)
            {
                var cliente = sesion?.UsuarioId == null ? null : estado.Clientes.FirstOrDefault(c => c.UsuarioId == sesion.UsuarioId);
                return cliente == null ? Results.StatusCode(StatusCodes.Status403Forbidden) : f(estado, cliente);
            }
        }

        /// <summary>Como ConCliente, con una unidad asociada al cliente</summary>
        public static IResult ConUnidad(HttpContext ctx, string unidad, Func<Estado, Cliente, Unidad, IResult> f, object vacio = null) =>
            ConCliente(ctx, (e, c) =>
            {
                var u = e.Unidad(unidad);
                if (u == null) return Falla($"La unidad {unidad} no existe", vacio);
                if (!c.Unidades.Any(x => x.Numero == u.Numero)) return Falla($"La unidad {unidad} no está asociada a su cuenta", vacio);
                return f(e, c, u);
            });

        /// <summary>Ejecuta f con el estado tomado, con o sin usuario</summary>
        public static IResult ConEstado(HttpContext ctx, Func<Estado, IResult> f)
        {
            var estado = ctx.RequestServices.GetRequiredService<Estado>();
            lock (estado.Cerrojo) return f(estado);
        }

        public static string Base(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}/";
    }
}
