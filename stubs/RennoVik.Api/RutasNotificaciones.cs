// Stand-in for the utility's RennoVik API: the user's notifications (api/notification/*) and the push
// installations the app registers (PUT/DELETE api/notifications/installations, kept per installation with its tags).
using BRILATIA.Framework.Azure.NotificationHub.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using System;
using System.Collections.Generic;
using System.Linq;
using static RennoVik.Api.ApiServer;

namespace RennoVik.Api
{
    public static class RutasNotificaciones
    {
        public static void Mapear(WebApplication app)
        {
            app.MapPost("/api/notification/search", (NotificacionFiltro f, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                if (f.UsuarioId.HasValue && f.UsuarioId != c.UsuarioId) return Falla("No puede ver las notificaciones de otro usuario");
                var palabras = (f.PalabrasABuscar ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var lista = e.Notificaciones.Where(m => m.UsuarioId == c.UsuarioId
                        && (f.MensajeId == null || m.MensajeId == f.MensajeId)
                        && (f.Leido == null || (m.Leido ?? false) == f.Leido)
                        && (f.Notificado == null || (m.Notificado ?? false) == f.Notificado)
                        && (f.FechaDesde == null || m.Fecha >= f.FechaDesde.Value.LocalDateTime)
                        && (f.FechaHasta == null || m.Fecha <= f.FechaHasta.Value.LocalDateTime)
                        && palabras.All(p => $"{m.Asunto} {m.Contenido}".Contains(p, StringComparison.CurrentCultureIgnoreCase)))
                    .OrderByDescending(m => m.Fecha).AsEnumerable();
                if (f.PageSize > 0) lista = lista.Skip((Math.Max(f.PageIndex, 1) - 1) * f.PageSize).Take(f.PageSize);
                return Ok(lista.ToList());
            }));

            // Sin MensajeIds se aplica a todas las del usuario
            app.MapPost("/api/notification/state/update", (NotificacionEstadoActualizar m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                if (m.UsuarioId.HasValue && m.UsuarioId != c.UsuarioId) return Falla("No puede modificar las notificaciones de otro usuario", false);
                var ids = (m.MensajeIds ?? new List<int?>()).Where(i => i.HasValue).ToList();
                var mensajes = e.Notificaciones.Where(x => x.UsuarioId == c.UsuarioId && (!ids.Any() || ids.Contains(x.MensajeId))).ToList();
                if (ids.Any() && !mensajes.Any()) return Falla("No se encontraron las notificaciones", false);
                foreach (var x in mensajes)
                {
                    x.Leido = m.Leido ?? x.Leido;
                    x.Notificado = m.Notificado ?? x.Notificado;
                }
                return Ok(true);
            }));

            app.MapPost("/api/notification/{userId:int}/markallasread", (int userId, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                if (userId != c.UsuarioId) return Falla("No puede modificar las notificaciones de otro usuario", false);
                e.Notificaciones.Where(x => x.UsuarioId == c.UsuarioId).ToList().ForEach(x => x.Leido = true);
                return Ok(true);
            }));

            app.MapPost("/api/notification/delete", (NotificacionFiltro f, HttpContext ctx) => ConCliente(ctx, (e, c) =>
                e.Notificaciones.RemoveAll(x => x.UsuarioId == c.UsuarioId && f.MensajeId.HasValue && x.MensajeId == f.MensajeId) == 0
                    ? Falla($"No se encontró la notificación {f.MensajeId}", false)
                    : Ok(true)));

            app.MapPut("/api/notifications/installations", (DeviceInstallation d, HttpContext ctx) => ConEstado(ctx, e =>
            {
                if (string.IsNullOrWhiteSpace(d?.InstallationId) || string.IsNullOrWhiteSpace(d.Platform) || string.IsNullOrWhiteSpace(d.PushChannel))
                    return Results.BadRequest("installationId, platform y pushChannel son obligatorios");
                d.Tags ??= new List<string>();
                e.Instalaciones[d.InstallationId] = d;
                return Results.Ok();
            }));

            app.MapDelete("/api/notifications/installations/{installationId}", (string installationId, HttpContext ctx) => ConEstado(ctx, e =>
                e.Instalaciones.Remove(installationId) ? Results.Ok() : Results.NotFound()));
        }
    }
}
