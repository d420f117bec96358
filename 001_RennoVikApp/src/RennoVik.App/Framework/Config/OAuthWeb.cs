/*
 * Runs an implicit-grant OAuth sign-in for Google or Facebook in the system browser.
 * GetAuthorizationCodeAsync stores a fresh random state and opens the authorize URL. The same
 * instance must then receive the redirect in GetAuthorizationToken, which raises Completed with
 * the token only when the returned state matches, and raises Error otherwise.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using BRILATIA.Framework.Social.Enums;
using Xamarin.Essentials;

namespace RennoVik.App.Framework.Config
{
    // Inicio de sesión OAuth en el navegador: abre la página del proveedor y recibe el token en la redirección
    // (Google: <paquete>:/oauth2redirect; Facebook: fb<clientId>://authorize), que el head nativo intercepta.
    public class OAuthWeb
    {
        private readonly string _clientId;
        private readonly string _packageName;
        private string _state;

        public event EventHandler<string> Completed;
        public event EventHandler<string> Error;

        public OAuthWeb(string clientId, string packageName)
        {
            _clientId = clientId;
            _packageName = packageName;
        }

        public Task GetAuthorizationCodeAsync(OauthIdentityProviderEnum provider)
        {
            string url;
            if (provider == OauthIdentityProviderEnum.GOOGLE)
            {
                url = "https://accounts.google.com/o/oauth2/v2/auth?response_type=token&scope=email%20profile" +
                      $"&client_id={WebUtility.UrlEncode(_clientId)}&redirect_uri={WebUtility.UrlEncode(RedirectUri(provider))}";
            }
            else if (provider == OauthIdentityProviderEnum.FACEBOOK)
            {
                url = "https://www.facebook.com/dialog/oauth?response_type=token&scope=email" +
                      $"&client_id={WebUtility.UrlEncode(_clientId)}&redirect_uri={WebUtility.UrlEncode(RedirectUri(provider))}";
            }
            else
            {
                // Any other provider throws before a new state is made, leaving any earlier state
                // in place.
                throw new NotSupportedException(provider.ToString());
            }

            // The 16 random bytes become 32 uppercase hex characters once BitConverter's dashes
            // are removed.
            var bytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            _state = BitConverter.ToString(bytes).Replace("-", "");
            url += $"&state={_state}";

            return Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
        }

        public void GetAuthorizationToken(Uri uri, OauthIdentityProviderEnum provider)
        {
            // Fragment and query are merged so the token is found in either one. A repeated key
            // keeps its first value, and a key with no '=' maps to an empty string. For example,
            // "#access_token=abc&state=F3" gives access_token "abc" and state "F3".
            var values = (uri.Fragment.TrimStart('#') + "&" + uri.Query.TrimStart('?'))
                .Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .GroupBy(p => p[0])
                .ToDictionary(g => g.Key, g => g.First().Length > 1 ? WebUtility.UrlDecode(g.First()[1]) : string.Empty);

            if (values.TryGetValue("access_token", out var token) && !string.IsNullOrEmpty(token)
                && _state != null && values.TryGetValue("state", out var state) && state == _state)
            {
                // Clearing the state lets each browser round trip complete at most once; a
                // repeated redirect then raises Error.
                _state = null;
                Completed?.Invoke(this, token);
            }
            else
            {
                values.TryGetValue("error", out var error);
                // Error carries the provider's error parameter when there is one, and "no token"
                // otherwise, which includes a mere state mismatch.
                Error?.Invoke(this, error ?? "no token");
            }
        }

        private string RedirectUri(OauthIdentityProviderEnum provider)
        {
            return provider == OauthIdentityProviderEnum.FACEBOOK ? $"fb{_clientId}://authorize" : $"{_packageName}:/oauth2redirect";
        }
    }
}
