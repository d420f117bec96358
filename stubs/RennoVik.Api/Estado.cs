// Stand-in for the utility's RennoVik API: its state, kept in memory and seeded from the data file
// beside the server (data/seed.json). Dates of the seed are given in days from today.
using BRILATIA.Framework.Azure.NotificationHub.Models;
using RennoVik.Api.Internal.Entities;
using RennoVik.App.Domain;
using RennoVik.App.Domain.Claims;
using RennoVik.App.Domain.Configuration;
using RennoVik.App.Domain.MyUnits;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Usuario;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace RennoVik.Api
{
    public class Cliente : Client
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public List<UnidadCliente> Unidades { get; set; } = new List<UnidadCliente>();
    }

    /// <summary>Unidad asociada a un cliente, con el alias que él le dio</summary>
    public class UnidadCliente
    {
        public long Numero { get; set; }
        public string Alias { get; set; }
        public DateTime? Fecha { get; set; }
    }

    public class Unidad : Unit
    {
        public string Titular { get; set; }
        public bool FacturaEnLinea { get; set; }
        public bool PermiteCambiarFacturaEnLinea { get; set; } = true;
        public bool DebitoAutomatico { get; set; }
        public bool PermiteGenerarRd { get; set; } = true;
        public List<Factura> Facturas { get; set; } = new List<Factura>();
        public List<ConsumptionModel> Consumos { get; set; } = new List<ConsumptionModel>();
    }

    public class Factura : Invoice
    {
        public string Periodo { get; set; }
        public decimal Importe { get; set; }
        public bool Pagada { get; set; }
        public DateTime? FechaPago { get; set; }
        public bool EnProceso { get; set; }
        public string ConsolidadaEn { get; set; }
        public int DiasVencimiento { get; set; }
        public int? DiasPago { get; set; }

        public bool Impaga => !Pagada && ConsolidadaEn == null;
    }

    public class Reclamo
    {
        public long Numero { get; set; }
        public long Unidad { get; set; }
        public int UsuarioId { get; set; }
        public string Motivo { get; set; }
        public bool Abierto { get; set; } = true;
        public int DiasAtras { get; set; }
        public DateTime Fecha { get; set; }
    }

    public class ReclamoPublico : Reclamo
    {
        public string NombreUsuario { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public string Comentarios { get; set; }
        public List<string> Imagenes { get; set; } = new List<string>();
    }

    public class Mensaje : MelvanixMensajeExtension
    {
        public int UsuarioId { get; set; }
        public bool? Notificado { get; set; }
        public int DiasAtras { get; set; }
    }

    public class ItemCarrito
    {
        public long Unidad { get; set; }
        public string Factura { get; set; }
    }

    public class Carrito
    {
        public int UsuarioId { get; set; }
        public int TransactionId { get; set; }
        public List<ItemCarrito> Items { get; set; } = new List<ItemCarrito>();
    }

    public class Transaccion
    {
        public int Id { get; set; }
        public int UsuarioId { get; set; }
        public string ReferenciaExterna { get; set; }
        public List<ItemCarrito> Items { get; set; }
        public decimal Total { get; set; }
        public string Estado { get; set; } = "Abierta";
    }

    /// <summary>Pedido de adhesión al débito automático (tarjeta o cuenta bancaria)</summary>
    public class SolicitudDebito
    {
        public int UsuarioId { get; set; }
        public long Unidad { get; set; }
        public DateTime Fecha { get; set; }
        public CreditCard Tarjeta { get; set; }
        public BankAccount Cuenta { get; set; }
    }

    public class TokenReseteo
    {
        public Guid Token { get; set; }
        public int UsuarioId { get; set; }
        public DateTime Vence { get; set; }
        public bool Usado { get; set; }
    }

    /// <summary>Correo que la api "envía" (queda aquí para verlo)</summary>
    public class Correo
    {
        public string Para { get; set; }
        public string Asunto { get; set; }
        public string Texto { get; set; }
    }

    public class Estado
    {
        public List<Cliente> Clientes { get; set; } = new List<Cliente>();
        public List<Unidad> Unidades { get; set; } = new List<Unidad>();
        public List<string> OtrosTitulares { get; set; } = new List<string>();
        public List<ClaimFormalityModel> MotivosUnidad { get; set; } = new List<ClaimFormalityModel>();
        public List<ClaimFormalityModel> MotivosPublicos { get; set; } = new List<ClaimFormalityModel>();
        public List<Reclamo> Reclamos { get; set; } = new List<Reclamo>();
        public List<ReclamoPublico> ReclamosPublicos { get; set; } = new List<ReclamoPublico>();
        public List<Mensaje> Notificaciones { get; set; } = new List<Mensaje>();
        public string Terminos { get; set; }
        public List<PhoneType> TiposTelefono { get; set; } = new List<PhoneType>();
        public List<CreditCardNetwork> RedesTarjeta { get; set; } = new List<CreditCardNetwork>();
        public string VersionApi { get; set; }
        public MobileConfig VersionApp { get; set; }
        public OutOfServiceResponse FueraDeServicio { get; set; }
        public ServiceStatusModel EstadoServicio { get; set; }

        // Lo que nace del uso
        public List<Carrito> Carritos { get; set; } = new List<Carrito>();
        public List<Transaccion> Transacciones { get; set; } = new List<Transaccion>();
        public List<SolicitudDebito> SolicitudesDebito { get; set; } = new List<SolicitudDebito>();
        public List<TokenReseteo> TokensReseteo { get; set; } = new List<TokenReseteo>();
        public List<Correo> Correos { get; set; } = new List<Correo>();
        public Dictionary<string, DeviceInstallation> Instalaciones { get; set; } = new Dictionary<string, DeviceInstallation>();

        /// <summary>Todo cambio y toda lectura del estado se hace con este cerrojo tomado</summary>
        public readonly object Cerrojo = new object();

        private int _ultimoId;

        public static Estado Cargar(string archivo, JsonSerializerOptions opciones)
        {
            var estado = JsonSerializer.Deserialize<Estado>(File.ReadAllText(archivo), opciones);
            var hoy = DateTime.Today;
            foreach (var u in estado.Unidades)
                foreach (var f in u.Facturas)
                {
                    f.Unit = u.Numero.ToString();
                    f.DueDate = hoy.AddDays(f.DiasVencimiento);
                    if (f.Importe == 0) f.Importe = f.Balance;
                    if (f.Pagada)
                    {
                        f.Balance = 0;
                        f.FechaPago = f.DueDate.Value.AddDays(f.DiasPago ?? 0);
                    }
                }
            foreach (var r in estado.Reclamos.Concat(estado.ReclamosPublicos))
                r.Fecha = DateTime.Now.AddDays(-r.DiasAtras);
            foreach (var m in estado.Notificaciones)
                m.Fecha = DateTime.Now.AddDays(-m.DiasAtras);
            estado._ultimoId = new[] { 0 }
                .Concat(estado.Clientes.Select(c => Math.Max(c.ClienteId, c.UsuarioId)))
                .Concat(estado.Notificaciones.Select(m => m.MensajeId ?? 0))
                .Max();
            return estado;
        }

        /// <summary>Siguiente identificador libre (clientes, usuarios, mensajes, carritos)</summary>
        public int NuevoId() => ++_ultimoId;

        public long NuevoNumeroReclamo() =>
            Reclamos.Concat(ReclamosPublicos).Select(r => r.Numero).DefaultIfEmpty(250000).Max() + 1;

        public Unidad Unidad(long numero) => Unidades.FirstOrDefault(u => u.Numero == numero);

        public Unidad Unidad(string numero) => long.TryParse(numero, out var n) ? Unidad(n) : null;

        public Cliente ClientePorUsuario(string usuario) => Clientes.FirstOrDefault(c =>
            string.Equals(c.UserName, usuario, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(c.Email, usuario, StringComparison.OrdinalIgnoreCase));

        public Carrito CarritoDe(Cliente cliente)
        {
            var carrito = Carritos.FirstOrDefault(c => c.UsuarioId == cliente.UsuarioId);
            if (carrito == null)
                Carritos.Add(carrito = new Carrito { UsuarioId = cliente.UsuarioId, TransactionId = NuevoId() });
            return carrito;
        }

        public Factura Factura(long unidad, string factura) =>
            Unidad(unidad)?.Facturas.FirstOrDefault(f => f.InvoiceFormatted == factura);

        public void Notificar(int usuarioId, string titulo, string texto, int accion = 1, string valor2 = null) =>
            Notificaciones.Add(new Mensaje
            {
                MensajeId = NuevoId(), UsuarioId = usuarioId, Asunto = titulo, Contenido = texto,
                Fecha = DateTime.Now, Leido = false, Notificado = false, ValorInt1 = accion, ValorVarchar2 = valor2
            });
    }
}
