// Stand-in for the utility's RennoVik API: accounts (api/account/*, api/client/*). Registering creates a
// client (and mails the link to choose its password), updating changes it, a password reset mails a one-use
// link to the web's /account/resetpassword/{token}, removing deletes the client.
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Usuario;
using System;
using System.Linq;
using System.Net.Mail;
using static RennoVik.Api.ApiServer;

namespace RennoVik.Api
{
    public static class RutasCuenta
    {
        public static void Mapear(WebApplication app)
        {
            app.MapPost("/api/client/register", (ClientModel m, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var usuario = string.IsNullOrWhiteSpace(m.UserName) ? m.Email : m.UserName.Trim();
                // La app (RegistrationPage) registra con el correo como usuario y sin clave: la clave se elige con el enlace del correo
                var email = string.IsNullOrWhiteSpace(m.Email) ? usuario : m.Email.Trim();
                var error = !m.IsTermsAccepted ? "Debe aceptar los términos y condiciones"
                    : Vacio(usuario, m.Name, m.SurName, email) ? "Complete todos los datos obligatorios"
                    : (m.Password == null ? null : ValidarClave(m.Password)) ?? ValidarEmail(email)
                    ?? (e.ClientePorUsuario(usuario) != null || e.ClientePorUsuario(email) != null ? $"El usuario {usuario} ya se encuentra registrado" : null);
                if (error != null) return Respuesta(false, error);

                var id = e.NuevoId();
                var cliente = new Cliente
                {
                    ClienteId = id, UsuarioId = id, UserName = usuario, Password = m.Password, Nombre = m.Name.Trim(), Apellido = m.SurName.Trim(),
                    Email = email, MovilCodigoArea = m.AreaCode, MovilNumero = m.Cellphone, FechaCreacion = DateTime.Now
                };
                e.Clientes.Add(cliente);
                if (m.Password == null) EnviarEnlace(ctx, e, cliente, "Elija su contraseña", "Para elegir su contraseña ingrese a");
                e.Notificar(id, "¡Bienvenido!", $"Hola {m.Name}, ya puede asociar sus unidades y gestionar sus facturas.");
                return Respuesta(true, $"El usuario {usuario} se registró correctamente", id);
            }));

            app.MapPost("/api/client/update", (ClientModel m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                if (m.UserId.HasValue && m.UserId != c.UsuarioId) return Respuesta(false, "No puede modificar los datos de otro usuario");
                var email = string.IsNullOrWhiteSpace(m.Email) ? c.Email : m.Email.Trim();
                var error = Vacio(m.Name ?? c.Nombre, m.SurName ?? c.Apellido, email) ? "Complete todos los datos obligatorios"
                    : ValidarEmail(email)
                    ?? (e.ClientePorUsuario(email) is Cliente otro && otro != c ? $"El correo {email} ya pertenece a otro usuario" : null);
                if (error != null) return Respuesta(false, error);

                c.Nombre = m.Name ?? c.Nombre;
                c.Apellido = m.SurName ?? c.Apellido;
                c.Email = email;
                c.MovilCodigoArea = m.AreaCode ?? c.MovilCodigoArea;
                c.MovilNumero = m.Cellphone ?? c.MovilNumero;
                if (!string.IsNullOrEmpty(m.Password) && ValidarClave(m.Password) == null && c.Password == null) c.Password = m.Password;
                c.FechaUltimaActividad = DateTime.Now;
                return Respuesta(true, "Sus datos se actualizaron correctamente", c.UsuarioId);
            }));

            // Con el token de la aplicación se puede buscar a cualquiera; con el de un usuario, sólo a sí mismo
            app.MapGet("/api/client/get/{username}", (string username, HttpContext ctx) => ConEstado(ctx, e =>
                DatosCliente(ctx, e, e.ClientePorUsuario(username))));

            app.MapGet("/api/client/getbyid/{userid:int}", (int userid, HttpContext ctx) => ConEstado(ctx, e =>
                DatosCliente(ctx, e, e.Clientes.FirstOrDefault(c => c.UsuarioId == userid))));

            app.MapGet("/api/client/{userEmail}/password/reset", (string userEmail, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var c = e.ClientePorUsuario(userEmail);
                if (c == null) return Falla($"No existe un usuario registrado con el correo {userEmail}");
                EnviarEnlace(ctx, e, c, "Cambio de contraseña", "Para cambiar su contraseña ingrese a");
                return Ok(new ResponseGeneric { IsSuccess = true });
            }));

            app.MapGet("/api/account/changepassword/verifytoken/{guid}", (string guid, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var (token, error) = TokenVigente(e, guid);
                if (error != null) return Falla(error);
                var c = e.Clientes.First(x => x.UsuarioId == token.UsuarioId);
                return Ok(new ResetPasswordVm { Nombre = c.Nombre, Apellido = c.Apellido, Token = token.Token });
            }));

            app.MapPost("/api/account/changepassword", (ResetPasswordVm m, HttpContext ctx) => ConEstado(ctx, e =>
            {
                var (token, error) = TokenVigente(e, m.Token.ToString());
                error ??= m.Password != m.RepetirPassword ? "La contraseña y la confirmación no son iguales" : ValidarClave(m.Password);
                if (error != null) return Rechazo(error);
                token.Usado = true;
                e.Clientes.First(x => x.UsuarioId == token.UsuarioId).Password = m.Password;
                return Respuesta(true, "Su contraseña se modificó correctamente");
            }));

            app.MapPost("/api/account/changenewpassword", (ChangePasswordModel m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                var error = c.Password == null || m.Password != c.Password ? "La contraseña actual es incorrecta"
                    : m.NewPassword != m.RepeatNewPassword ? "La nueva contraseña y su confirmación no son iguales"
                    : m.NewPassword == c.Password ? "La nueva contraseña debe ser distinta de la actual"
                    : ValidarClave(m.NewPassword);
                if (error != null) return Rechazo(error);
                c.Password = m.NewPassword;
                return Respuesta(true, "Su contraseña se modificó correctamente");
            }));

            app.MapPost("/api/client/remove", (OperationRequest<string> m, HttpContext ctx) => ConCliente(ctx, (e, c) =>
            {
                if (m.UserId.HasValue && m.UserId != c.UsuarioId) return Rechazo("No puede eliminar la cuenta de otro usuario");
                e.Clientes.Remove(c);
                e.Carritos.RemoveAll(x => x.UsuarioId == c.UsuarioId);
                e.Notificaciones.RemoveAll(x => x.UsuarioId == c.UsuarioId);
                return Respuesta(true, "Su cuenta se eliminó correctamente");
            }));

            // Buzón de la api: los correos que "envió" a una dirección (el enlace del cambio de contraseña)
            app.MapGet("/correos/{email}", (string email, HttpContext ctx) => ConEstado(ctx, e =>
                Results.Json(e.Correos.Where(x => string.Equals(x.Para, email, StringComparison.OrdinalIgnoreCase)).ToList())));

            app.MapGet("/api/client/units", (HttpContext ctx) => ConCliente(ctx, (e, c) => Unidades(e, c, new ClientUnitFilter())));

            app.MapPost("/api/client/filteredunits", (ClientUnitFilter filtro, HttpContext ctx) => ConCliente(ctx, (e, c) => Unidades(e, c, filtro)));
        }

        // Unidades del cliente cuyas palabras buscadas aparecen todas en número, alias, dirección, barrio o zona; páginas desde 1
        private static IResult Unidades(Estado e, Cliente c, ClientUnitFilter filtro)
        {
            var palabras = (filtro.PalabrasABuscar ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var todas = c.Unidades
                .Select(uc => RutasUnidades.Vista(e.Unidad(uc.Numero), uc, c))
                .Where(u => palabras.All(p => $"{u.Numero} {u.Alias} {u.Direccion} {u.BarrioDescripcion} {u.ZonaDescripcion}"
                    .Contains(p, StringComparison.CurrentCultureIgnoreCase)))
                .OrderBy(u => u.Numero)
                .ToList();
            var tamano = filtro.PageSize > 0 ? filtro.PageSize : Math.Max(todas.Count, 1);
            var pagina = Math.Max(filtro.PageIndex, 1);
            todas.ForEach(u => u.TotalFilas = todas.Count);
            return Results.Json(new PagedResult<Unit>
            {
                IsSuccess = true,
                Rows = todas.Skip((pagina - 1) * tamano).Take(tamano).ToList(),
                TotalPages = (todas.Count + tamano - 1) / tamano,
                Message = todas.Any() ? null : "No se encontraron unidades"
            });
        }

        private static IResult DatosCliente(HttpContext ctx, Estado e, Cliente c)
        {
            var sesion = (Sesion)ctx.Items["sesion"];
            if (c == null || (sesion.UsuarioId.HasValue && sesion.UsuarioId != c.UsuarioId)) return Falla("No se encontró el cliente");
            c.UnidadesCantidad = c.Unidades.Count;
            return Ok<Client>(c);
        }

        // Correo con el enlace de un solo uso a la web, que la app abre (App.OnAppLinkRequestReceived): {Web}/account/resetpassword/{token}
        private static void EnviarEnlace(HttpContext ctx, Estado e, Cliente c, string asunto, string texto)
        {
            var token = new TokenReseteo { Token = Guid.NewGuid(), UsuarioId = c.UsuarioId, Vence = DateTime.Now.AddHours(24) };
            e.TokensReseteo.Add(token);
            var web = ctx.RequestServices.GetRequiredService<OpcionesApi>().Web.TrimEnd('/');
            e.Correos.Add(new Correo { Para = c.Email, Asunto = asunto, Texto = $"{texto} {web}/account/resetpassword/{token.Token}" });
        }

        private static (TokenReseteo, string) TokenVigente(Estado e, string guid)
        {
            var token = e.TokensReseteo.FirstOrDefault(t => t.Token.ToString() == guid?.Trim().ToLowerInvariant());
            if (token == null || token.Usado || !e.Clientes.Any(c => c.UsuarioId == token.UsuarioId))
                return (null, "La URL es inválida o está caducada");
            if (token.Vence < DateTime.Now) return (null, "El tiempo para cambiar la contraseña se ha excedido. Solicite el cambio nuevamente");
            return (token, null);
        }

        private static bool Vacio(params string[] valores) => valores.Any(string.IsNullOrWhiteSpace);

        private static string ValidarClave(string clave) =>
            string.IsNullOrEmpty(clave) || clave.Length < 6 ? "La contraseña debe tener al menos 6 caracteres" : null;

        private static string ValidarEmail(string email) =>
            MailAddress.TryCreate(email, out var m) && m.Address == email.Trim() ? null : $"El correo {email} no es válido";
    }
}
