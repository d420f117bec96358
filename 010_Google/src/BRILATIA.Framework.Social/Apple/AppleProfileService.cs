/*
 * Checks Apple identity tokens and builds a SocialUser from their claims.
 * ValidateTokenAsync(token, clientId) parses the JWT without verifying it so it can reject an
 * expired exp cheaply. It then downloads Apple's JSON Web Key set, picks the key whose kid matches
 * the token header, and has JwtSecurityTokenHandler verify the signature, issuer and audience.
 * GetUserDetailsFromTokenAsync only decodes the token, so validation is a separate call. The
 * one-argument overload throws NotSupportedException.
 */
using BRILATIA.Framework.Social.Apple.Interfaces;
using BRILATIA.Framework.Social.Entities;
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text.Json;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Social.Apple
{
    public class AppleProfileService : IAppleProfileService
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly JsonSerializerOptions _options = new JsonSerializerOptions()
        {
            AllowTrailingCommas = true
        };

        public AppleProfileService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public async Task<bool> ValidateTokenAsync(string token, string clientId)
        {
            JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
            // ReadJwtToken only splits and decodes the token; it throws on malformed input but
            // checks no signature.
            JwtSecurityToken securityToken = tokenHandler.ReadJwtToken(token);

            // Check if the token has expired
            long expirationUnixTimeSeconds = Int64.Parse(securityToken.Claims
                                                                      .FirstOrDefault(x => x.Type == "exp").Value);

            // FromUnixTimeSeconds gives an offset of zero, so its DateTime is UTC and compares
            // directly with UtcNow; an exp one second in the past returns false before any network
            // call.
            DateTimeOffset expirationDateTime = DateTimeOffset.FromUnixTimeSeconds(expirationUnixTimeSeconds);

            if (expirationDateTime.DateTime < DateTime.UtcNow)
            {
                // Token has expired
                return false;
            }

            // Validate the token signature 
            using (HttpClient httpClient = new HttpClient())
            {
                HttpResponseMessage httpResponse = await httpClient.GetAsync("https://appleid.apple.com/auth/keys");

                JsonWebKeySet keys = new JsonWebKeySet(await httpResponse.Content.ReadAsStringAsync());
                // The kid in the token header selects which published key signed it; with no match
                // the key is null, ValidateToken throws, and the catch returns false.
                SecurityKey key = keys.Keys.FirstOrDefault(x => x.Kid == securityToken.Header.Kid);

                // Lifetime is also validated by default here, with the handler's default clock
                // skew, so the exp check above is only an early reject.
                TokenValidationParameters validationParameters = new TokenValidationParameters
                {
                    ValidIssuer = "https://appleid.apple.com",
                    IssuerSigningKey = key,
                    ValidAudience = clientId
                };

                try
                {
                    // Any failed check surfaces as an exception, which the catch below turns into
                    // false.
                    tokenHandler.ValidateToken(token, validationParameters, out SecurityToken validatedToken);
                    return validatedToken != null;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    // Token signature validation failed
                    return false;
                }
            }
        }

        public async Task<SocialUser?> GetUserDetailsFromTokenAsync(string token)
        {
            JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();

            JwtSecurityToken decodedToken = tokenHandler.ReadJwtToken(token);

            string strEmail = decodedToken.Claims.FirstOrDefault(x => x.Type == "email").Value;
            var newEmail = new MailAddress(strEmail);

            SocialUser objUser = await Task.FromResult(new SocialUser()
            {
                FirstName = newEmail.User,
                LastName = "[S/D]",
                Email = strEmail,
                ImageUrl = string.Empty,
                SocialId = string.Empty,
                Provider = "apple"
            });

            return objUser;
        }

        public Task<bool> ValidateTokenAsync(string token)
        {
            throw new NotSupportedException();
        }
    }
}
