/*
 * Works with Google in two ways. GetProfileAsync sends an OAuth access token as a bearer header to
 * the userinfo endpoint. The ValidateTokenAsync overloads verify an ID token locally with
 * GoogleJsonWebSignature.ValidateAsync, then accept the issuer in bare or https form and check
 * expiry. The two-argument form also compares the audience with the client id.
 * GetUserDetailsFromTokenAsync sends the ID token to the tokeninfo endpoint and maps the returned
 * claims into a SocialUser.
 */
using BRILATIA.Framework.Social.Entities;
using BRILATIA.Framework.Social.Google.Entities;
using BRILATIA.Framework.Social.Google.Interfaces;
using Google.Apis.Auth;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Google
{
    public class GoogleProfileService : IGoogleProfileService
    {
        private const string GOOGLE_URI_USERINFO = "https://www.googleapis.com/oauth2/v3/userinfo";
        private const string GOOGLE_APITOKENINFO_URL = "https://www.googleapis.com/oauth2/v3/tokeninfo?id_token={0}";
        private const string GOOGLE_ISSUER = "accounts.google.com";

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly JsonSerializerOptions _options = new JsonSerializerOptions()
        {
            AllowTrailingCommas = true
        };

        public GoogleProfileService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public async Task<GoogleProfile> GetProfileAsync(string accessToken)
        {
            HttpClient httpClient = _httpClientFactory.CreateClient();
            // The header goes on this client's defaults, so it rides on every request made by this
            // instance.
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            HttpResponseMessage httpResponse = await httpClient.GetAsync(GOOGLE_URI_USERINFO);
            // An error status throws HttpRequestException, so a failed request surfaces as an
            // exception rather than a null profile.
            httpResponse.EnsureSuccessStatusCode();
            string httpResponseContent = await httpResponse.Content.ReadAsStringAsync();

            GoogleProfile googleProfile = JsonSerializer.Deserialize<GoogleProfile>(httpResponseContent, _options);
            return googleProfile;
        }

        public async Task<bool> ValidateTokenAsync(string token)
        {
            bool valid = true;

            // ValidateAsync throws InvalidJwtException when the token cannot be verified, so such
            // tokens raise rather than return false.
            GoogleJsonWebSignature.Payload validPayload = await GoogleJsonWebSignature.ValidateAsync(token);

            // A missing exp short-circuits to false before the cast below is reached.
            if ((!validPayload.Issuer.Equals(GOOGLE_ISSUER) && !validPayload.Issuer.Equals($"https://{GOOGLE_ISSUER}")) || validPayload.ExpirationTimeSeconds == null)
            {
                valid = false;
            }
            else
            {
                DateTime now = DateTime.Now.ToUniversalTime();
                // With exp 1700000000 and now at 1700000001 seconds, now > expiration gives false;
                // equal times pass because the test is strict.
                DateTime expiration = DateTimeOffset.FromUnixTimeSeconds((long)validPayload.ExpirationTimeSeconds).DateTime;
                if (now > expiration)
                {
                    valid = false;
                }
            }

            return valid;
        }

        public async Task<bool> ValidateTokenAsync(string accessToken, string clientId)
        {
            bool valid = true;
            GoogleJsonWebSignature.Payload validPayload = await GoogleJsonWebSignature.ValidateAsync(accessToken);

            // The aud claim must equal clientId exactly; a token issued to another client fails
            // here.
            if (!validPayload.Audience.Equals(clientId))
            {
                valid = false;
            }
            // These checks run independently, and any one that fails leaves valid false.
            if (!validPayload.Issuer.Equals(GOOGLE_ISSUER) && !validPayload.Issuer.Equals($"https://{GOOGLE_ISSUER}"))
            {
                valid = false;
            }
            if (validPayload.ExpirationTimeSeconds == null)
            {
                valid = false;
            }
            else
            {
                DateTime now = DateTime.Now.ToUniversalTime();
                DateTime expiration = DateTimeOffset.FromUnixTimeSeconds((long)validPayload.ExpirationTimeSeconds).DateTime;
                if (now > expiration)
                {
                    valid = false;
                }
            }
            return valid;
        }

        public async Task<SocialUser> GetUserDetailsFromTokenAsync(string token)
        {
            HttpClient httpClient = _httpClientFactory.CreateClient();
            // The ID token goes raw into the query string; its base64url segments and dots need no
            // escaping.
            var uri = new Uri(string.Format(GOOGLE_APITOKENINFO_URL, token));

            var response = await httpClient.GetAsync(uri);
            // An error status from tokeninfo throws HttpRequestException instead of returning a
            // user.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            var tokenInfo = JsonSerializer.Deserialize<GoogleApiTokenInfo>(content, _options);

            // sub, the subject claim, becomes SocialId; claims absent from the response leave
            // their properties null.
            SocialUser socialUser = new()
            {
                FirstName = tokenInfo.GivenName,
                LastName = tokenInfo.FamilyName,
                Email = tokenInfo.Email,
                ImageUrl = tokenInfo.Picture,
                SocialId = tokenInfo.Identifier,
                Provider = "google"
            };

            return socialUser;
        }
    }
}
