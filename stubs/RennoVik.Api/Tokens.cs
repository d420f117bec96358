// Stand-in for the utility's RennoVik API: tokens. POST connect/token (the four form variants the app's
// AccountService sends, all with grant_type=client_credentials) and POST api/auth/tokenexternal give
// signed JWTs; a user's token carries the claims AccountService reads (id, givenname, surname, emailaddress).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;
using RennoVik.Core.Entities.DTOs;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;

namespace RennoVik.Api
{
    /// <summary>Quién llama: el usuario del token, o null con el token de la aplicación</summary>
    public class Sesion
    {
        public int? UsuarioId { get; set; }
    }

    public class Tokens
    {
        private const string Emisor = "rennovik.api";
        private const string ClaimNombre = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname";
        private const string ClaimApellido = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname";
        private const string ClaimEmail = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";

        private readonly OpcionesApi _opciones;
        private readonly Estado _estado;
        private readonly SymmetricSecurityKey _clave;

        public Tokens(OpcionesApi opciones, Estado estado)
        {
            _opciones = opciones;
            _estado = estado;
            _clave = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(opciones.JwtKey.PadRight(32, '#')));
        }

        /// <summary>Token de la aplicación (cliente null) o del cliente dado</summary>
        public TokenDTO Emitir(Cliente cliente)
        {
            var claims = new List<Claim> { new Claim("client_id", _opciones.ClientId), new Claim("scope", _opciones.Scope) };
            if (cliente != null)
                claims.AddRange(new[]
                {
                    new Claim("id", cliente.UsuarioId.ToString()),
                    new Claim("name", cliente.UserName ?? ""),
                    new Claim(ClaimNombre, cliente.Nombre ?? ""),
                    new Claim(ClaimApellido, cliente.Apellido ?? ""),
                    new Claim(ClaimEmail, cliente.Email ?? "")
                });
            var ahora = DateTime.UtcNow;
            var jwt = new JwtSecurityToken(Emisor, _opciones.ClientId, claims, ahora, ahora.AddSeconds(_opciones.TokenSeconds),
                new SigningCredentials(_clave, SecurityAlgorithms.HmacSha256));
            return new TokenDTO
            {
                AccessToken = new JwtSecurityTokenHandler().WriteToken(jwt),
                ExpiresIn = _opciones.TokenSeconds,
                TokenType = "Bearer",
                Scope = _opciones.Scope,
                ExpiresAt = DateTime.Now.AddSeconds(_opciones.TokenSeconds)
            };
        }

        /// <summary>Sesión del token si es de esta api, vigente y (si es de un usuario) el cliente existe y no está bloqueado</summary>
        public Sesion Validar(string token)
        {
            try
            {
                var principal = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(token, new TokenValidationParameters
                {
                    ValidIssuer = Emisor,
                    ValidAudience = _opciones.ClientId,
                    IssuerSigningKey = _clave,
                    ClockSkew = TimeSpan.Zero
                }, out _);
                var id = principal.FindFirst("id")?.Value;
                if (id == null) return new Sesion();
                lock (_estado.Cerrojo)
                {
                    var cliente = _estado.Clientes.FirstOrDefault(c => c.UsuarioId.ToString() == id);
                    return cliente == null || cliente.Bloqueado ? null : new Sesion { UsuarioId = cliente.UsuarioId };
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Cliente de un ingreso social: el del email (o se crea, sin clave ni teléfono, para completar luego)</summary>
        public Cliente ClienteSocial(string tokenExterno, string email, string nombre, string apellido)
        {
            if (string.IsNullOrWhiteSpace(tokenExterno)) return null;
            if (string.IsNullOrWhiteSpace(email))
            {
                // Sin email en el pedido, el token del proveedor (si es un JWT, como el id_token de Google) lo trae
                var handler = new JwtSecurityTokenHandler();
                if (!handler.CanReadToken(tokenExterno)) return null;
                var jwt = handler.ReadJwtToken(tokenExterno);
                email = jwt.Claims.FirstOrDefault(c => c.Type == "email")?.Value;
                nombre ??= jwt.Claims.FirstOrDefault(c => c.Type == "given_name")?.Value;
                apellido ??= jwt.Claims.FirstOrDefault(c => c.Type == "family_name")?.Value;
                if (string.IsNullOrWhiteSpace(email)) return null;
            }
            var cliente = _estado.ClientePorUsuario(email);
            if (cliente == null)
            {
                var id = _estado.NuevoId();
                _estado.Clientes.Add(cliente = new Cliente
                {
                    ClienteId = id, UsuarioId = id, UserName = email, Email = email, Nombre = nombre, Apellido = apellido,
                    FechaCreacion = DateTime.Now
                });
            }
            return cliente;
        }

    }

    public static class RutasToken
    {
        public static void Mapear(WebApplication app)
        {
            app.MapPost("/connect/token", async (HttpContext ctx, Tokens tokens, OpcionesApi op, Estado e) =>
            {
                if (!ctx.Request.HasFormContentType) return Error("invalid_request", "Se espera un formulario");
                var f = await ctx.Request.ReadFormAsync();
                if (f["grant_type"] != "client_credentials") return Error("unsupported_grant_type", "grant_type no soportado");
                if (f["client_id"] != op.ClientId || f["client_secret"] != op.ClientSecret)
                    return Results.Json(new { error = "invalid_client" }, statusCode: StatusCodes.Status401Unauthorized);

                lock (e.Cerrojo)
                {
                    Cliente cliente;
                    switch (f["provider"].ToString())
                    {
                        case "application":
                            return Results.Json(tokens.Emitir(null));
                        case "userpassword":
                            cliente = e.ClientePorUsuario(f["username"]);
                            if (cliente == null || cliente.Password == null || cliente.Password != f["password"])
                                return Error("invalid_grant", "Usuario o contraseña incorrectos");
                            break;
                        case "userid":
                            cliente = e.Clientes.FirstOrDefault(c => c.UsuarioId.ToString() == f["userId"]);
                            if (cliente == null) return Error("invalid_grant", "Usuario inexistente");
                            break;
                        default:
                            cliente = tokens.ClienteSocial(f["external_token"], f["social_email"], f["social_firstname"], f["social_lastname"]);
                            if (cliente == null) return Error("invalid_grant", "No se pudo validar el ingreso con " + f["provider"]);
                            break;
                    }
                    if (cliente.Bloqueado) return Error("invalid_grant", "El usuario está bloqueado");
                    cliente.FechaUltimoLogin = DateTime.Now;
                    cliente.FechaUltimaActividad = DateTime.Now;
                    return Results.Json(tokens.Emitir(cliente));
                }
            });

            app.MapPost("/api/auth/tokenexternal", (LoginExternalModelDTO model, HttpContext ctx, Tokens tokens) =>
                ApiServer.ConEstado(ctx, e =>
                {
                    var cliente = tokens.ClienteSocial(model?.Token, null, null, null);
                    if (cliente == null) return ApiServer.Falla($"No se pudo validar el ingreso con {model?.Provider}");
                    if (cliente.Bloqueado) return ApiServer.Falla("El usuario está bloqueado");
                    cliente.FechaUltimoLogin = DateTime.Now;
                    return ApiServer.Ok(tokens.Emitir(cliente));
                }));
        }

        private static IResult Error(string error, string descripcion) =>
            Results.Json(new { error, error_description = descripcion }, statusCode: StatusCodes.Status400BadRequest);
    }
}
