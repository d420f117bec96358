/*
 * Treats a Microsoft access token as valid when Microsoft Graph accepts it. Both methods send it
 * as a bearer header to the Graph me endpoint, each on a new client from IHttpClientFactory.
 * ValidateTokenAsync returns false on an error status or an empty user principal name.
 * GetUserDetailsFromTokenAsync returns null on an error status and otherwise maps the profile into
 * a SocialUser. Nothing checks the signature or audience locally, and the client-id overload
 * throws NotSupportedException.
 */
using BRILATIA.Framework.Social.Entities;
using BRILATIA.Framework.Social.Interfaces;
using BRILATIA.Framework.Social.Microsoft.Entities;
using BRILATIA.Framework.Social.Microsoft.Interfaces;
#nullable enable
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Microsoft
{
    public class MicrosoftProfileService : IMicrosoftProfileService
    {
        private const string MICROSOFT_URI_USERINFO = "https://graph.microsoft.com/v1.0/me";

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly JsonSerializerOptions _options = new JsonSerializerOptions()
        {
            AllowTrailingCommas = true
        };

        public MicrosoftProfileService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public async Task<bool> ValidateTokenAsync(string token)
        {
            bool valid = true;

            HttpClient httpClient = _httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage apiHttpResponse = await httpClient.GetAsync(MICROSOFT_URI_USERINFO);

            // A non-success status gives false rather than an exception.
            if (!apiHttpResponse.IsSuccessStatusCode)
            {
                valid = false;
            }
            else
            {
                string? apiResponse = await apiHttpResponse.Content.ReadAsStringAsync();
                MicrosoftApiTokenInfo? apiResult = JsonSerializer.Deserialize<MicrosoftApiTokenInfo>(apiResponse, _options);

                // A successful response without a user principal name still counts as invalid.
                if (string.IsNullOrEmpty(apiResult.UserPrincipalName))
                {
                    valid = false;
                }
            }

            return valid;
        }

        public async Task<SocialUser?> GetUserDetailsFromTokenAsync(string token)
        {
            HttpClient httpClient = _httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage apiHttpResponse = await httpClient.GetAsync(MICROSOFT_URI_USERINFO);

            if (!apiHttpResponse.IsSuccessStatusCode)
            {
                return null;
            }

            string? apiResponse = await apiHttpResponse.Content.ReadAsStringAsync();
            MicrosoftApiTokenInfo? apiResult = JsonSerializer.Deserialize<MicrosoftApiTokenInfo>(apiResponse, _options);

            SocialUser socialUser = new()
            {
                FirstName = apiResult.GivenName,
                LastName = apiResult.SurName,
                Email = apiResult.UserPrincipalName,
                ImageUrl = string.Empty,
                SocialId = apiResult.Id,
                Provider = "microsoft"
            };

            return socialUser;
        }

        public Task<bool> ValidateTokenAsync(string token, string clientId)
        {
            throw new NotSupportedException();
        }
    }
}
