// Stand-in for the sign-in providers that 010 (BRILATIA.Framework.Social) calls through IHttpClientFactory:
// Google (oauth2/v3 tokeninfo and userinfo), Facebook Graph (debug_token, me) and Microsoft Graph (v1.0/me).
// It is the primary HttpMessageHandler of the caller's factory: it answers for the tokens it issued itself
// and refuses any other, each provider in its own way. It also issues Apple's identity tokens (signed JWTs), and plays
// the providers' sign-in pages that an app opens in the browser (OAuth implicit flow: the redirect carries the token).
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Social.Providers
{
    public class SocialProviderUser
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Picture { get; set; }
    }

    public class SocialProvidersHandler : HttpMessageHandler
    {
        private record Issued(string Provider, SocialProviderUser User, DateTimeOffset IssuedAt, DateTimeOffset ExpiresAt);

        private readonly ConcurrentDictionary<string, Issued> _tokens = new();
        private readonly RsaSecurityKey _appleKey = new(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N") };

        /// <summary>Facebook app whose "{id}|{secret}" app token debug_token accepts</summary>
        public string FacebookAppId { get; set; } = "rennovik-stand-in";
        public string FacebookAppSecret { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>Issues an access token of "google", "facebook" or "microsoft" for the user</summary>
        public string IssueToken(string provider, SocialProviderUser user, TimeSpan? lifetime = null)
        {
            var now = DateTimeOffset.UtcNow;
            // These tokens are known only to this handler. The endpoints below accept them and
            // SignIn's tokens, and give an error for any other token, including tokens that the
            // real providers issued.
            string token = $"{provider}-{Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_')}";
            _tokens[token] = new Issued(provider, user, now, now + (lifetime ?? TimeSpan.FromHours(1)));
            return token;
        }

        /// <summary>Issues an Apple identity token (JWT signed by this stand-in) for the user and the app's client id</summary>
        public string IssueAppleIdToken(SocialProviderUser user, string clientId, TimeSpan? lifetime = null)
        {
            var now = DateTime.UtcNow;
            var expires = now + (lifetime ?? TimeSpan.FromMinutes(10));
            var handler = new JwtSecurityTokenHandler();
            // Apple signs identity tokens with its published keys, and Apple's tokens carry more
            // claims. This token is signed with a key created in this process, so a verifier that
            // fetches Apple's keys rejects it. It also carries only sub and email.
            return handler.WriteToken(handler.CreateJwtSecurityToken(new SecurityTokenDescriptor
            {
                Issuer = "https://appleid.apple.com",
                Audience = clientId,
                Subject = new ClaimsIdentity(new[] { new Claim("sub", user.Id), new Claim("email", user.Email) }),
                IssuedAt = expires < now ? expires.AddMinutes(-10) : now,
                NotBefore = expires < now ? expires.AddMinutes(-10) : now,
                Expires = expires,
                SigningCredentials = new SigningCredentials(_appleKey, SecurityAlgorithms.RsaSha256)
            }));
        }

        /// <summary>The provider's sign-in page for an app (Google's o/oauth2/v2/auth, Facebook's dialog/oauth, response_type=token):
        /// the user signs in and the page redirects to the app's redirect_uri with an access token and the request's state in the
        /// fragment. The token is a JWT (sub, email, given_name, family_name) signed by this stand-in, and userinfo, debug_token
        /// and me answer for it.</summary>
        public string SignIn(string authorizationUrl, SocialProviderUser user)
        {
            var uri = new Uri(authorizationUrl);
            var query = HttpUtility.ParseQueryString(uri.Query);
            string provider = (uri.Host, uri.AbsolutePath) switch
            {
                ("accounts.google.com", "/o/oauth2/v2/auth") => "google",
                ("www.facebook.com", "/dialog/oauth") => "facebook",
                _ => null
            };
            string redirect = query["redirect_uri"];
            if (provider == null || string.IsNullOrEmpty(redirect))
                throw new ArgumentException($"{uri.Host}{uri.AbsolutePath} is not a sign-in page of the stand-in", nameof(authorizationUrl));
            if (query["response_type"] != "token" || string.IsNullOrEmpty(query["client_id"]))
                return redirect + "#error=invalid_request";

            var now = DateTime.UtcNow;
            var handler = new JwtSecurityTokenHandler();
            // Real Google and Facebook implicit-flow access tokens are opaque strings. Here the
            // access token is a JWT signed with the same in-process key as the Apple tokens, and
            // no sign-in page is shown to the user.
            string token = handler.WriteToken(handler.CreateJwtSecurityToken(new SecurityTokenDescriptor
            {
                Issuer = provider,
                Audience = query["client_id"],
                Subject = new ClaimsIdentity(new[]
                {
                    new Claim("sub", user.Id), new Claim("email", user.Email), new Claim("given_name", user.FirstName), new Claim("family_name", user.LastName)
                }),
                IssuedAt = now,
                NotBefore = now,
                Expires = now.AddHours(1),
                SigningCredentials = new SigningCredentials(_appleKey, SecurityAlgorithms.RsaSha256)
            }));
            _tokens[token] = new Issued(provider, user, now, now.AddHours(1));
            string state = query["state"] == null ? "" : "&state=" + HttpUtility.UrlEncode(query["state"]);
            return $"{redirect}#access_token={token}&token_type=Bearer&expires_in=3600{state}";
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = request.RequestUri;
            var query = HttpUtility.ParseQueryString(uri.Query);
            string bearer = request.Headers.Authorization?.Scheme == "Bearer" ? request.Headers.Authorization.Parameter : null;

            HttpResponseMessage response = (uri.Host, uri.AbsolutePath) switch
            {
                ("www.googleapis.com", "/oauth2/v3/tokeninfo") => GoogleTokenInfo(query["id_token"]),
                ("www.googleapis.com", "/oauth2/v3/userinfo") => GoogleUserInfo(bearer),
                ("graph.facebook.com", "/debug_token") => FacebookDebugToken(query["input_token"], query["access_token"]),
                ("graph.facebook.com", "/me") => FacebookMe(query["access_token"], query["fields"]),
                ("graph.microsoft.com", "/v1.0/me") => MicrosoftMe(bearer),
                _ => Json(HttpStatusCode.NotFound, new { error = $"{uri.Host}{uri.AbsolutePath} is not served by the stand-in" })
            };
            response.RequestMessage = request;
            return Task.FromResult(response);
        }

        private Issued Find(string provider, string token) =>
            token != null && _tokens.TryGetValue(token, out var issued) && issued.Provider == provider ? issued : null;

        private Issued FindValid(string provider, string token) =>
            Find(provider, token) is { } issued && issued.ExpiresAt > DateTimeOffset.UtcNow ? issued : null;

        private HttpResponseMessage GoogleTokenInfo(string idToken)
        {
            // Google's tokeninfo verifies an ID token's signature. This stub instead looks the
            // value up among the tokens it issued, so any unexpired token issued here for "google"
            // passes, including access tokens from IssueToken or SignIn. Its answer has no aud or
            // azp, and email_verified is always "true".
            if (FindValid("google", idToken) is not { } t)
                return Json(HttpStatusCode.BadRequest, new { error = "invalid_token", error_description = "Invalid Value" });

            return Json(HttpStatusCode.OK, new Dictionary<string, string>
            {
                ["iss"] = "https://accounts.google.com",
                ["sub"] = t.User.Id,
                ["email"] = t.User.Email,
                ["email_verified"] = "true",
                ["name"] = $"{t.User.FirstName} {t.User.LastName}",
                ["picture"] = t.User.Picture,
                ["given_name"] = t.User.FirstName,
                ["family_name"] = t.User.LastName,
                ["iat"] = t.IssuedAt.ToUnixTimeSeconds().ToString(),
                ["exp"] = t.ExpiresAt.ToUnixTimeSeconds().ToString(),
                ["alg"] = "RS256"
            });
        }

        private HttpResponseMessage GoogleUserInfo(string accessToken)
        {
            if (FindValid("google", accessToken) is not { } t)
                return Json(HttpStatusCode.Unauthorized, new { error = "invalid_request", error_description = "Invalid Credentials" });

            return Json(HttpStatusCode.OK, new Dictionary<string, string>
            {
                ["sub"] = t.User.Id,
                ["name"] = $"{t.User.FirstName} {t.User.LastName}",
                ["given_name"] = t.User.FirstName,
                ["family_name"] = t.User.LastName,
                ["picture"] = t.User.Picture,
                ["email"] = t.User.Email,
                ["email_verified"] = "true",
                ["locale"] = "es"
            });
        }

        private HttpResponseMessage FacebookDebugToken(string inputToken, string accessToken)
        {
            // the access token is the app's "{id}|{secret}" or a token this stand-in issued
            if (accessToken != $"{FacebookAppId}|{FacebookAppSecret}" && FindValid("facebook", accessToken) == null)
                return FacebookInvalidToken();

            if (Find("facebook", inputToken) is not { } t)
                return Json(HttpStatusCode.OK, new
                {
                    data = new { error = new { code = 190, message = "Invalid OAuth access token." }, is_valid = false, scopes = Array.Empty<string>() }
                });

            return Json(HttpStatusCode.OK, new
            {
                data = new
                {
                    app_id = FacebookAppId,
                    type = "USER",
                    application = "RennoVik",
                    data_access_expires_at = t.ExpiresAt.AddDays(90).ToUnixTimeSeconds(),
                    expires_at = t.ExpiresAt.ToUnixTimeSeconds(),
                    is_valid = t.ExpiresAt > DateTimeOffset.UtcNow,
                    issued_at = t.IssuedAt.ToUnixTimeSeconds(),
                    scopes = new[] { "email", "public_profile" },
                    user_id = t.User.Id
                }
            });
        }

        private HttpResponseMessage FacebookMe(string accessToken, string fields)
        {
            if (FindValid("facebook", accessToken) is not { } t)
                return FacebookInvalidToken();

            var campos = new Dictionary<string, string>
            {
                ["first_name"] = t.User.FirstName,
                ["last_name"] = t.User.LastName,
                ["name"] = $"{t.User.FirstName} {t.User.LastName}",
                ["email"] = t.User.Email
            };
            var answer = (fields ?? "name").Split(',').Where(campos.ContainsKey).ToDictionary(f => f, f => campos[f]);
            answer["id"] = t.User.Id;
            return Json(HttpStatusCode.OK, answer);
        }

        private static HttpResponseMessage FacebookInvalidToken() =>
            Json(HttpStatusCode.BadRequest, new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } });

        private HttpResponseMessage MicrosoftMe(string accessToken)
        {
            if (FindValid("microsoft", accessToken) is not { } t)
                return Json(HttpStatusCode.Unauthorized, new
                {
                    error = new { code = "InvalidAuthenticationToken", message = "Access token validation failure." }
                });

            // Microsoft Graph returns more default properties, such as businessPhones and
            // jobTitle, and can give a null mail. This stub always sets mail to the user's email.
            return Json(HttpStatusCode.OK, new Dictionary<string, string>
            {
                ["@odata.context"] = "https://graph.microsoft.com/v1.0/$metadata#users/$entity",
                ["id"] = t.User.Id,
                ["displayName"] = $"{t.User.FirstName} {t.User.LastName}",
                ["givenName"] = t.User.FirstName,
                ["surname"] = t.User.LastName,
                ["mail"] = t.User.Email,
                ["userPrincipalName"] = t.User.Email,
                ["preferredLanguage"] = "es-AR"
            });
        }

        private static HttpResponseMessage Json(HttpStatusCode status, object body) =>
            new(status) { Content = new StringContent(JsonSerializer.Serialize(body), System.Text.Encoding.UTF8, "application/json") };
    }
}
