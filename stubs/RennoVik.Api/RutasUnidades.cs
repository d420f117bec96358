// Stand-in for the utility's RennoVik API: units (api/unit/*, api/directdebit/*, api/invoice/*).
// Associating needs the true owner, the debt header and the debt balance follow the unit's invoices,
// debit requests are checked and recorded, invoices download as PDF or PNG (404 when there is none).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RennoVik.App.Domain.Invoice;
using RennoVik.App.Domain.MyUnits;
using RennoVik.Core.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static RennoVik.Api.ApiServer;

namespace RennoVik.Api
{
    public static class RutasUnidades
    {
        public static readonly CultureInfo Ar = new CultureInfo("es-AR");

        public static string Pesos(decimal importe) => importe.ToString("C", Ar);

        public static void Mapear(WebApplication app)
        {
            app.MapGet("/api/unit/{unit}/randomowners", (string unit, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var u = e.Unidad(unit);
                if (u == null) return Falla($"La unidad {unit} no existe");
                var otros = e.Unidades.Select(x => x.Titular).Concat(e.OtrosTitulares)
                    .Where(t => !string.Equals(t, u.Titular, StringComparison.OrdinalIgnoreCase)).Distinct()
                    .OrderBy(_ => Random.Shared.Next()).Take(3);
                return Ok(otros.Append(u.Titular).OrderBy(_ => Random.Shared.Next()).ToList());
            }));

            app.MapPost("/api/unit/associate", (OperationRequest<UnitAssociation> m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var u = e.Unidad(m.Data?.Unit?.Trim());
                if (u == null) return Rechazo($"La unidad {m.Data?.Unit} no existe");
                if (!string.Equals(m.Data.Owner?.Trim(), u.Titular, StringComparison.OrdinalIgnoreCase))
                    return Rechazo("El titular seleccionado no corresponde a la unidad");
                if (c.Unidades.Any(x => x.Numero == u.Numero)) return Rechazo($"La unidad {u.Numero} ya se encuentra asociada a su cuenta");
                c.Unidades.Add(new UnidadCliente { Numero = u.Numero, Alias = m.Data.Alias?.Trim(), Fecha = DateTime.Now });
                return Respuesta(true, $"La unidad {u.Numero} se asoció a su cuenta", u.Numero);
            }));

            app.MapPost("/api/unit/disassociate", (OperationRequest<List<string>> m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var numeros = (m.Data ?? new List<string>()).Select(n => long.TryParse(n, out var x) ? x : -1).ToList();
                if (!numeros.Any() || numeros.Any(n => !c.Unidades.Any(x => x.Numero == n)))
                    return Rechazo("La unidad no está asociada a su cuenta");
                c.Unidades.RemoveAll(x => numeros.Contains(x.Numero));
                e.CarritoDe(c).Items.RemoveAll(i => numeros.Contains(i.Unidad));
                return Respuesta(true, $"Se desasoció la unidad {string.Join(", ", numeros)}");
            }));

            app.MapPost("/api/unit/update", (Unit m, HttpContext ctx) => ConUnidad(ctx, m.Numero.ToString(), (e, c, u) =>
            {
                var alias = m.Alias?.Trim();
                if (alias?.Length > 30) return Rechazo("El alias no puede tener más de 30 caracteres");
                c.Unidades.First(x => x.Numero == u.Numero).Alias = alias;
                return Respuesta(true, string.IsNullOrEmpty(alias) ? $"Se quitó el alias de la unidad {u.Numero}" : $"La unidad {u.Numero} ahora se llama {alias}");
            }));

            app.MapGet("/api/unit/{unit:long}/getunit", (long unit, HttpContext ctx) => ConUnidad(ctx, unit.ToString(), (e, c, u) =>
                Ok(Vista(u, c.Unidades.First(x => x.Numero == u.Numero), c))));

            app.MapGet("/api/unit/{unit}/debtheader", (string unit, HttpContext ctx) => ConUnidad(ctx, unit, (e, c, u) =>
            {
                var carrito = e.CarritoDe(c);
                Invoice Ver(Factura f) => new Invoice
                {
                    IsAllowedCharge = f.IsAllowedCharge && !f.EnProceso, IsAllowedPrint = f.IsAllowedPrint, DueDate = f.DueDate,
                    DueDateFormated = f.DueDate?.ToString("dd/MM/yyyy"), Balance = f.Balance, BalanceFormatted = Pesos(f.Balance),
                    InvoiceNumber = f.InvoiceNumber, InvoiceType = f.InvoiceType, InvoicePrefix = f.InvoicePrefix, Unit = f.Unit,
                    IsIntoCurrentShopCart = carrito.Items.Any(i => i.Unidad == u.Numero && i.Factura == f.InvoiceFormatted)
                };
                var adeudadas = Adeudadas(u);
                return Ok(new DebtHeader
                {
                    OwedInvoices = adeudadas.Select(Ver).ToList(),
                    InvoicesToPay = u.Facturas.Where(f => f.Impaga && !adeudadas.Contains(f)).OrderBy(f => f.DueDate).Select(Ver).ToList(),
                    TotalDebtBalance = adeudadas.Sum(f => f.Balance),
                    TotalDebtBalanceFormatted = Pesos(adeudadas.Sum(f => f.Balance)),
                    IsAllowedGenerateRd = MotivoSinRd(u) == null,
                    HasAutomaticDebit = u.DebitoAutomatico,
                    HasOnlineInvoice = u.FacturaEnLinea,
                    IsAllowedChangeOnlineInvoice = u.PermiteCambiarFacturaEnLinea && !u.FacturaEnLinea
                });
            }));

            // El resumen de deuda (RD) junta las facturas vencidas en una sola, que reemplaza a aquéllas
            app.MapPost("/api/unit/{unit}/debtbalance/generate", (string unit, HttpContext ctx) => ConUnidad(ctx, unit, (e, c, u) =>
            {
                var motivo = MotivoSinRd(u);
                if (motivo != null) return Falla(motivo);
                var adeudadas = Adeudadas(u);
                var numero = u.Facturas.Where(f => f.InvoiceType == "RD").Select(f => int.Parse(f.InvoiceNumber)).DefaultIfEmpty(0).Max() + 1;
                var rd = new Factura
                {
                    InvoiceType = "RD", InvoicePrefix = "0099", InvoiceNumber = numero.ToString("D8"), Unit = u.Numero.ToString(),
                    DueDate = DateTime.Today.AddDays(10), Balance = adeudadas.Sum(f => f.Balance), IsAllowedCharge = true, IsAllowedPrint = true,
                    Periodo = DateTime.Today.ToString("yyyy-MM")
                };
                rd.Importe = rd.Balance;
                adeudadas.ForEach(f => f.ConsolidadaEn = rd.InvoiceFormatted);
                u.Facturas.Add(rd);
                foreach (var carrito in e.Carritos)
                    carrito.Items.RemoveAll(i => i.Unidad == u.Numero && adeudadas.Any(f => f.InvoiceFormatted == i.Factura));
                return Ok(new DebtBalanceResponseModel
                {
                    Total = rd.Balance, TotalFormatted = Pesos(rd.Balance), InvoiceNumber = rd.InvoiceNumber,
                    InvoiceType = rd.InvoiceType, InvoicePrefix = rd.InvoicePrefix, InvoiceFormatted = rd.InvoiceFormatted
                });
            }));

            app.MapGet("/api/unit/{unit}/consumptions", (string unit, HttpContext ctx) => ConUnidad(ctx, unit, (e, c, u) => Ok(u.Consumos)));

            // Pagos: las facturas pagadas y las que esperan la confirmación de la pasarela
            app.MapGet("/api/unit/{unit}/payments", (string unit, HttpContext ctx) => ConUnidad(ctx, unit, (e, c, u) =>
                Ok(u.Facturas.Where(f => f.Pagada || f.EnProceso).OrderByDescending(f => f.FechaPago ?? DateTime.MaxValue)
                    .Select(f => new PaymentModel
                    {
                        InvoiceIdentifier = f.InvoiceFormatted, LastPayment = f.FechaPago, LastPaymentFormated = f.FechaPago?.ToString("dd/MM/yyyy"),
                        HistoricValue = (double)f.Importe, HistoricValuelFormatted = Pesos(f.Importe), DueDate = f.DueDate,
                        DueDateFormated = f.DueDate?.ToString("dd/MM/yyyy"), Period = f.Periodo, Status = f.Pagada ? "Pagado" : "En proceso"
                    }).ToList())));

            app.MapPost("/api/unit/onlineinvoice/associate", (OperationRequest<List<string>> m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var unidades = (m.Data ?? new List<string>()).Select(e.Unidad).ToList();
                if (!unidades.Any() || unidades.Any(u => u == null || !c.Unidades.Any(x => x.Numero == u.Numero)))
                    return Respuesta(false, "La unidad no está asociada a su cuenta");
                if (unidades.FirstOrDefault(u => u.FacturaEnLinea) is Unidad ya)
                    return Respuesta(false, $"La unidad {ya.Numero} ya está adherida a la factura electrónica");
                if (unidades.FirstOrDefault(u => !u.PermiteCambiarFacturaEnLinea) is Unidad no)
                    return Respuesta(false, $"La unidad {no.Numero} no puede adherirse a la factura electrónica. Comuníquese al 0810 555 0100");
                unidades.ForEach(u => { u.FacturaEnLinea = true; u.EmailAutogestion = c.Email; });
                return Respuesta(true, $"Se adhirió a la factura electrónica. La recibirá en {c.Email}");
            }));

            app.MapPost("/api/directdebit/creditcard", (CreditCard m, HttpContext ctx) => ConUnidad(ctx, m.Unit.ToString(), (e, c, u) =>
            {
                var numero = new string((m.CreditCardNumber ?? "").Where(char.IsDigit).ToArray());
                var error = !e.RedesTarjeta.Any(r => r.CreditCardNetworkId == (short)m.CreditCardNetwork) ? "La tarjeta elegida no está habilitada"
                    : numero.Length < 13 || numero.Length > 19 || !Luhn(numero) ? "El número de tarjeta no es válido"
                    : ValidarTitular(u, m.Name, m.Surname, m.DocumentNumber, m.AreaCode, m.PhoneNumber);
                return Debito(e, c, u, error, new SolicitudDebito { Tarjeta = m });
            }, false));

            app.MapPost("/api/directdebit/bankaccount", (BankAccount m, HttpContext ctx) => ConUnidad(ctx, m.Unit.ToString(), (e, c, u) =>
            {
                var error = string.IsNullOrWhiteSpace(m.BankName) ? "Indique el banco"
                    : !Cbu(m.CBU?.Trim() ?? "") ? "El CBU no es válido"
                    : ValidarTitular(u, m.Name, m.Surname, m.DocumentNumber, m.AreaCode, m.PhoneNumber);
                return Debito(e, c, u, error, new SolicitudDebito { Cuenta = m });
            }, false));

            app.MapGet("/api/invoice/{invoice}/pdf", (string invoice, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var (u, f) = c.Unidades.Select(x => e.Unidad(x.Numero))
                    .SelectMany(x => x.Facturas.Select(y => (x, y))).FirstOrDefault(p => p.y.InvoiceFormatted == invoice && p.y.IsAllowedPrint);
                return f == null ? Results.NotFound() : Archivos.Pdf(u, f);
            }));

            app.MapGet("/api/invoice/{unit}/last/pdf", (string unit, HttpContext ctx) => Ultima(ctx, unit, Archivos.Pdf));

            app.MapGet("/api/invoice/{unit}/last/png", (string unit, HttpContext ctx) => Ultima(ctx, unit, Archivos.Png));
        }

        // La última factura impaga de la unidad; si no hay, 404 (la unidad está al día)
        private static IResult Ultima(HttpContext ctx, string unit, Func<Unidad, Factura, IResult> archivo) => ConCliente(ctx, (e, c) =>
        {
            var u = e.Unidad(unit);
            if (u == null || !c.Unidades.Any(x => x.Numero == u.Numero)) return Results.NotFound();
            var f = u.Facturas.Where(x => x.Impaga && x.IsAllowedPrint).OrderByDescending(x => x.DueDate).FirstOrDefault();
            return f == null ? Results.NotFound() : archivo(u, f);
        });

        public static Unit Vista(Unidad u, UnidadCliente uc, Cliente c) => new Unit
        {
            UnidadId = u.UnidadId, ClienteId = c.ClienteId, Numero = u.Numero, Alias = uc.Alias, Fecha = uc.Fecha,
            Categoria = u.Categoria, Situacion = u.Situacion, Reparto = u.Reparto, Direccion = u.Direccion,
            BarrioId = u.BarrioId, BarrioIdentificador = u.BarrioIdentificador, BarrioDescripcion = u.BarrioDescripcion,
            ZonaId = u.ZonaId, ZonaIdentificador = u.ZonaIdentificador, ZonaDescripcion = u.ZonaDescripcion,
            Email = u.Email, EmailAlternativo = u.EmailAlternativo, EmailAutogestion = u.EmailAutogestion
        };

        // Facturas impagas y vencidas
        private static List<Factura> Adeudadas(Unidad u) =>
            u.Facturas.Where(f => f.Impaga && f.InvoiceType != "RD" && f.DueDate < DateTime.Today).OrderBy(f => f.DueDate).ToList();

        private static string MotivoSinRd(Unidad u) =>
            !u.PermiteGenerarRd ? "La unidad no permite generar un resumen de deuda. Comuníquese al 0810 555 0100"
            : u.Facturas.FirstOrDefault(f => f.InvoiceType == "RD" && f.Impaga) is Factura rd ? $"Ya existe un resumen de deuda vigente ({rd.InvoiceFormatted})"
            : !Adeudadas(u).Any() ? "La unidad no tiene deuda vencida"
            : null;

        private static IResult Debito(Estado e, Cliente c, Unidad u, string error, SolicitudDebito solicitud)
        {
            error ??= u.DebitoAutomatico ? $"La unidad {u.Numero} ya está adherida al débito automático" : null;
            if (error != null) return Falla(error, false);
            solicitud.UsuarioId = c.UsuarioId;
            solicitud.Unidad = u.Numero;
            solicitud.Fecha = DateTime.Now;
            e.SolicitudesDebito.Add(solicitud);
            u.DebitoAutomatico = true;
            return Ok(true);
        }

        private static string ValidarTitular(Unidad u, string nombre, string apellido, string documento, string area, string telefono) =>
            string.IsNullOrWhiteSpace(nombre) || string.IsNullOrWhiteSpace(apellido) ? "Indique el nombre y el apellido del titular"
            : string.IsNullOrEmpty(documento) || !documento.All(char.IsDigit) || documento.Length < 7 ? "El número de documento no es válido"
            : string.IsNullOrEmpty(area) || string.IsNullOrEmpty(telefono) || !(area + telefono).All(char.IsDigit) ? "El teléfono no es válido"
            : null;

        private static bool Luhn(string numero) =>
            numero.Reverse().Select((d, i) => (d - '0') * (i % 2 == 1 ? 2 : 1)).Sum(x => x > 9 ? x - 9 : x) % 10 == 0;

        // CBU: 22 dígitos en dos bloques (8 y 14), cada uno con su dígito verificador
        private static bool Cbu(string cbu)
        {
            bool Bloque(string b, int[] pesos) =>
                (10 - b.Take(b.Length - 1).Select((d, i) => (d - '0') * pesos[i % pesos.Length]).Sum() % 10) % 10 == b[^1] - '0';
            return cbu.Length == 22 && cbu.All(char.IsDigit)
                && Bloque(cbu.Substring(0, 8), new[] { 7, 1, 3, 9 })
                && Bloque(cbu.Substring(8), new[] { 3, 9, 7, 1 });
        }
    }
}
