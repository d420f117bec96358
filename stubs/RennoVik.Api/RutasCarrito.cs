// Stand-in for the utility's RennoVik API: the shopping cart (api/shopcart/*) and the payment gateway.
// A payout opens a transaction whose gateway page (/pasarela/{ref}) is served here; paying there ends it
// approved, rejected or pending and redirects to a URL with external_reference and PagoAprobado/PagoRechazado/PagoPendiente.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RennoVik.App.Domain.ShoppingCart;
using RennoVik.Core.Entities;
using System;
using System.Linq;
using System.Net;
using static RennoVik.Api.ApiServer;

namespace RennoVik.Api
{
    public static class RutasCarrito
    {
        public static void Mapear(WebApplication app)
        {
            app.MapGet("/api/shopcart/current", (HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var carrito = e.CarritoDe(c);
                var items = carrito.Items.Select(i => (i, f: e.Factura(i.Unidad, i.Factura))).Select(x => new ShopCartItem
                {
                    DueDate = x.f.DueDate ?? DateTime.Today, Balance = x.f.Balance, InvoiceNumber = x.f.InvoiceNumber,
                    InvoiceType = x.f.InvoiceType, InvoicePrefix = x.f.InvoicePrefix, Unit = x.i.Unidad.ToString(),
                    UnitAlias = c.Unidades.FirstOrDefault(u => u.Numero == x.i.Unidad)?.Alias
                }).ToList();
                return Ok(new ShoppingCartModel
                {
                    Items = items, Count = items.Count, Total = items.Sum(i => i.Balance),
                    TotalFormatted = RutasUnidades.Pesos(items.Sum(i => i.Balance)), TransactionId = carrito.TransactionId
                });
            }));

            app.MapGet("/api/shopcart/add/{unit:long}/{invoice}", (long unit, string invoice, HttpContext ctx) => ConUnidad(ctx, unit.ToString(), (e, c, u) =>
            {
                var carrito = e.CarritoDe(c);
                var f = e.Factura(unit, invoice);
                var error = f == null ? $"La factura {invoice} no existe en la unidad {unit}"
                    : f.Pagada ? $"La factura {invoice} ya está paga"
                    : f.ConsolidadaEn != null ? $"La factura {invoice} está incluida en el resumen de deuda {f.ConsolidadaEn}"
                    : f.EnProceso ? $"La factura {invoice} tiene un pago en proceso"
                    : !f.IsAllowedCharge ? $"La factura {invoice} no se puede pagar en línea"
                    : carrito.Items.Any(i => i.Unidad == unit && i.Factura == invoice) ? $"La factura {invoice} ya está en el carrito"
                    : null;
                if (error == null) carrito.Items.Add(new ItemCarrito { Unidad = unit, Factura = invoice });
                return Resumen(e, carrito, error, $"Se agregó la factura {invoice} al carrito");
            }));

            app.MapGet("/api/shopcart/remove/{invoice}", (string invoice, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var carrito = e.CarritoDe(c);
                var error = carrito.Items.RemoveAll(i => i.Factura == invoice) == 0 ? $"La factura {invoice} no está en el carrito" : null;
                return Resumen(e, carrito, error, $"Se quitó la factura {invoice} del carrito");
            }));

            app.MapGet("/api/shopcart/removeall", (HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                e.CarritoDe(c).Items.Clear();
                return Ok(true);
            }));

            app.MapPost("/api/shopcart/payout/{transactionId:int}/frommobile", (int transactionId, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var carrito = e.CarritoDe(c);
                if (carrito.TransactionId != transactionId) return Falla($"La transacción {transactionId} no corresponde a su carrito");
                if (!carrito.Items.Any()) return Falla("El carrito está vacío");
                var t = new Transaccion
                {
                    Id = transactionId, UsuarioId = c.UsuarioId, Items = carrito.Items.ToList(),
                    ReferenciaExterna = $"RV-{transactionId}-{e.Transacciones.Count + 1}",
                    Total = carrito.Items.Sum(i => e.Factura(i.Unidad, i.Factura).Balance)
                };
                e.Transacciones.Add(t);
                return Ok(new PayoutResponse { TransactionId = t.Id, ExternalReference = t.ReferenciaExterna, Url = $"{Base(ctx)}pasarela/{t.ReferenciaExterna}" });
            }));

            // ---- Pasarela de pago ----

            app.MapGet("/pasarela/{referencia}", (string referencia, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var t = e.Transacciones.FirstOrDefault(x => x.ReferenciaExterna == referencia);
                if (t == null) return Results.NotFound();
                var filas = string.Concat(t.Items.Select(i => $"<li>Unidad {i.Unidad}: factura {WebUtility.HtmlEncode(i.Factura)}</li>"));
                var acciones = t.Estado != "Abierta" ? $"<p>La transacción ya terminó: {t.Estado}</p>"
                    : string.Concat(new[] { "aprobar", "rechazar", "pendiente" }.Select(a => $"<p><a href=\"/pasarela/{referencia}/{a}\">{a}</a></p>"));
                return Results.Content($"<html><body><h1>Pago {referencia}</h1><ul>{filas}</ul><p>Total {RutasUnidades.Pesos(t.Total)}</p>{acciones}</body></html>", "text/html");
            }));

            app.MapGet("/pasarela/{referencia}/{accion}", (string referencia, string accion, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var t = e.Transacciones.FirstOrDefault(x => x.ReferenciaExterna == referencia);
                var estado = accion switch { "aprobar" => "PagoAprobado", "rechazar" => "PagoRechazado", "pendiente" => "PagoPendiente", _ => null };
                if (t == null || estado == null) return Results.NotFound();
                if (t.Estado != "Abierta") return Results.Conflict($"La transacción ya terminó: {t.Estado}");
                t.Estado = estado;
                Terminar(e, t);
                return Results.Redirect($"/pasarela/retorno?status={estado}&external_reference={referencia}");
            }));

            app.MapGet("/pasarela/retorno", (string status, string external_reference) =>
                Results.Content($"<html><body><h1>{WebUtility.HtmlEncode(status)}</h1><p>{WebUtility.HtmlEncode(external_reference)}</p></body></html>", "text/html"));
        }

        // Aprobado: las facturas quedan pagas (las de un RD también) y el carrito se renueva.
        // Pendiente: quedan en proceso y el carrito se renueva. Rechazado: nada cambia, el carrito sigue.
        private static void Terminar(Estado e, Transaccion t)
        {
            var cliente = e.Clientes.FirstOrDefault(c => c.UsuarioId == t.UsuarioId);
            if (t.Estado == "PagoRechazado")
            {
                e.Notificar(t.UsuarioId, "Pago rechazado", $"El pago {t.ReferenciaExterna} fue rechazado.");
                return;
            }
            foreach (var i in t.Items)
            {
                var unidad = e.Unidad(i.Unidad);
                var f = e.Factura(i.Unidad, i.Factura);
                var facturas = unidad.Facturas.Where(x => x == f || x.ConsolidadaEn == f.InvoiceFormatted).ToList();
                foreach (var x in facturas)
                    if (t.Estado == "PagoAprobado")
                    {
                        x.Pagada = true;
                        x.EnProceso = false;
                        x.Balance = 0;
                        x.FechaPago = DateTime.Now;
                    }
                    else if (x == f)
                    {
                        x.EnProceso = true;
                        x.FechaPago = DateTime.Now;
                    }
                foreach (var carrito in e.Carritos)
                    carrito.Items.RemoveAll(c => c.Unidad == i.Unidad && c.Factura == i.Factura);
            }
            e.Carritos.RemoveAll(c => c.UsuarioId == t.UsuarioId);
            if (cliente != null) e.CarritoDe(cliente);
            e.Notificar(t.UsuarioId, t.Estado == "PagoAprobado" ? "Pago aprobado" : "Pago pendiente",
                $"El pago {t.ReferenciaExterna} por {RutasUnidades.Pesos(t.Total)} quedó {(t.Estado == "PagoAprobado" ? "aprobado" : "pendiente de acreditación")}.");
        }

        // El carrito tras agregar o quitar; si no se pudo, IsSuccess false y el motivo en Message (y en messages)
        private static IResult Resumen(Estado e, Carrito carrito, string error, string exito)
        {
            var total = carrito.Items.Sum(i => e.Factura(i.Unidad, i.Factura).Balance);
            var r = new ShopCartResponse { TransactionId = carrito.TransactionId, IsSuccess = error == null, Message = error ?? exito, Total = total, Count = carrito.Items.Count };
            return error == null ? Ok(r) : Ok(r, error);
        }
    }
}
