// Stand-in for the utility's RennoVik API: claims (api/claim/*). A unit's open claims and the user's public-road
// claims are listed; a new claim gets a number, a retry of an open claim with the same motive answers that
// claim (isNew false); public-road claims keep location, photos and comment, served back under /imagenes.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RennoVik.App.Domain.Claims;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static RennoVik.Api.ApiServer;

namespace RennoVik.Api
{
    public static class RutasReclamos
    {
        private const string YaAbierto = "Ya existe un reclamo abierto por este motivo, número [NUMERO_RECLAMO]";

        public static void Mapear(WebApplication app)
        {
            app.MapGet("/api/claim/available", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.MotivosUnidad)));

            app.MapGet("/api/claim/public/available", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.MotivosPublicos)));

            // Sin unidad (la app pide "api/claim//claims") son los de todas las unidades del usuario
            app.MapGet("/api/claim/{unit}/claims", (string unit, HttpContext ctx) => Listar(ctx, unit));
            app.MapGet("/api/claim/claims", (HttpContext ctx) => Listar(ctx, null));
            app.MapGet("/api/claim/public/list", (HttpContext ctx) => Listar(ctx, null));

            app.MapPost("/api/claim/add", (ClaimRequestModel m, HttpContext ctx) => ConUnidad(ctx, m.Unit.ToString(), (e, c, u) =>
            {
                var motivo = e.MotivosUnidad.FirstOrDefault(x => x.Motive == m.Motive);
                if (motivo == null) return Falla($"El motivo {m.Motive} no es válido");
                var abierto = e.Reclamos.FirstOrDefault(r => r.Unidad == u.Numero && r.Motivo == m.Motive && r.Abierto);
                if (abierto != null)
                    return Ok(new ClaimResponseModel { Unit = u.Numero, Number = abierto.Numero, Type = motivo.Type, IsNew = false, Distribution = u.Reparto }, YaAbierto);
                var r = new Reclamo { Numero = e.NuevoNumeroReclamo(), Unidad = u.Numero, UsuarioId = c.UsuarioId, Motivo = m.Motive, Fecha = DateTime.Now };
                e.Reclamos.Add(r);
                return Ok(new ClaimResponseModel { Unit = u.Numero, Number = r.Numero, Type = motivo.Type, IsNew = true, Distribution = u.Reparto });
            }));

            app.MapPost("/api/claim/public/add", (PublicClaimRequestModel m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var motivo = e.MotivosPublicos.FirstOrDefault(x => x.Motive == m.Motivo);
                var imagenes = (m.Imagenes ?? new List<ImagenBase64Model>()).Select(i => i.ImageBase64).ToList();
                var error = motivo == null ? $"El motivo {m.Motivo} no es válido"
                    : !Coordenada(m.Latitud, 90) || !Coordenada(m.Longitud, 180) ? "Indique la ubicación del reclamo"
                    : imagenes.Any(i => Imagen(i).bytes == null) ? "Las imágenes adjuntas no son válidas"
                    : null;
                if (error != null) return Falla(error);
                var abierto = e.ReclamosPublicos.FirstOrDefault(r => r.UsuarioId == c.UsuarioId && r.Motivo == m.Motivo && r.Abierto
                    && Cerca(r.Latitud, m.Latitud) && Cerca(r.Longitud, m.Longitud));
                if (abierto != null)
                    return Ok(new ClaimResponseModel { Number = abierto.Numero, Type = motivo.Type, IsNew = false }, YaAbierto.Replace("[NUMERO_RECLAMO]", abierto.Numero.ToString()));
                var r = new ReclamoPublico
                {
                    Numero = e.NuevoNumeroReclamo(), UsuarioId = c.UsuarioId, NombreUsuario = $"{c.Nombre} {c.Apellido}", Motivo = m.Motivo,
                    Latitud = m.Latitud, Longitud = m.Longitud, Comentarios = m.Comentarios, Imagenes = imagenes, Fecha = DateTime.Now
                };
                e.ReclamosPublicos.Add(r);
                return Ok(new ClaimResponseModel { Number = r.Numero, Type = motivo.Type, IsNew = true });
            }));

            app.MapPost("/api/claim/public/detail", (PublicClaimDetailRequestModel m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var r = e.ReclamosPublicos.FirstOrDefault(x => x.Numero == m.ClaimNumber && x.UsuarioId == c.UsuarioId);
                if (r == null) return Falla($"No se encontró el reclamo {m.ClaimNumber}");
                var motivo = e.MotivosPublicos.FirstOrDefault(x => x.Motive == r.Motivo);
                return Ok(new PublicClaimModel
                {
                    UsuarioId = r.UsuarioId, NombreUsuario = r.NombreUsuario, Comentario = r.Comentarios, Motivo = r.Motivo,
                    MotivoDescripcion = motivo?.Description, Estado = r.Abierto ? "Abierto" : "Cerrado", Latitud = r.Latitud, Longitud = r.Longitud,
                    Imagenes = r.Imagenes.Select(i => new ImagenBase64Model { ImageBase64 = i }).ToList(),
                    ImagenesUrl = r.Imagenes.Select((_, i) => $"{Base(ctx)}imagenes/reclamos/{r.Numero}/{i}").ToList()
                });
            }));

            app.MapGet("/imagenes/reclamos/{numero:long}/{i:int}", (long numero, int i, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var imagen = e.ReclamosPublicos.FirstOrDefault(r => r.Numero == numero)?.Imagenes.ElementAtOrDefault(i);
                var (tipo, bytes) = Imagen(imagen);
                return bytes == null ? Results.NotFound() : Results.File(bytes, tipo);
            }));
        }

        private static IResult Listar(HttpContext ctx, string unit) => ConCliente(ctx, (e, c) =>
        {
            var unidades = c.Unidades.Select(x => x.Numero).ToList();
            if (!string.IsNullOrEmpty(unit))
            {
                if (!long.TryParse(unit, out var n) || !unidades.Contains(n)) return Falla($"La unidad {unit} no está asociada a su cuenta");
                unidades = new List<long> { n };
            }
            ClaimModel Ver(Reclamo r, List<ClaimFormalityModel> motivos)
            {
                var m = motivos.FirstOrDefault(x => x.Motive == r.Motivo);
                return new ClaimModel { Number = r.Numero, Date = r.Fecha.ToString("dd/MM/yyyy"), Motive = r.Motivo, Type = m?.Type, Description = m?.Description, UrgencyLevel = m?.UrgencyLevel };
            }
            return Ok(new ClaimContainerModel
            {
                UnitClaims = e.Reclamos.Where(r => unidades.Contains(r.Unidad) && r.Abierto).OrderByDescending(r => r.Fecha).Select(r => Ver(r, e.MotivosUnidad)).ToList(),
                PublicClaims = e.ReclamosPublicos.Where(r => r.UsuarioId == c.UsuarioId).OrderByDescending(r => r.Fecha).Select(r => Ver(r, e.MotivosPublicos)).ToList()
            });
        });

        private static bool Coordenada(string valor, double limite) =>
            double.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) && Math.Abs(v) <= limite;

        private static bool Cerca(string a, string b) =>
            Math.Abs(double.Parse(a, CultureInfo.InvariantCulture) - double.Parse(b, CultureInfo.InvariantCulture)) < 0.0005;

        // "data:image/jpeg;base64,...." (como la manda la app) o base64 sola
        private static (string tipo, byte[] bytes) Imagen(string valor)
        {
            if (string.IsNullOrEmpty(valor)) return (null, null);
            var tipo = "image/jpeg";
            var coma = valor.IndexOf(',');
            if (valor.StartsWith("data:") && coma > 0)
            {
                tipo = valor.Substring(5, coma - 5).Replace(";base64", "");
                valor = valor.Substring(coma + 1);
            }
            var bytes = new byte[valor.Length];
            return Convert.TryFromBase64String(valor, bytes, out var n) && n > 0 ? (tipo, bytes.Take(n).ToArray()) : (null, null);
        }
    }
}
