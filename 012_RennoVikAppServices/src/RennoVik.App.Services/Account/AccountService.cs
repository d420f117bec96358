/*
 * Manages the app's sign-in state: it obtains OAuth-style tokens from the server's "connect/token"
 * endpoint, keeps the current token in secure storage, and keeps the signed-in user, the social
 * user and the user config as JSON strings in the plugin's app settings. The four public token
 * requests (app, user/password, refresh by user id, social) each build a form-encoded body and
 * hand it to the private RequestAuthTokenAsync. That method stores the token and, unless the
 * request is for a guest token, builds a User from the JWT claims. GetLoginStateAsync and the two
 * HaveValid…TokenAsync methods check how close the stored token is to expiring, renew it when
 * needed, and call LogOff when renewal fails. LogOff always ends by requesting a fresh app token,
 * so an anonymous session can follow straight away.
 */
using RennoVik.App.Services.ApiDefinitions;
using BRILATIA.Framework.Social.Entities;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Domain.Common;
using System.Threading;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services.Helpers;

using System;
using RennoVik.Core.Entities.DTOs;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;

using Xamarin.Essentials;
using System.Threading.Tasks;

using RennoVik.Core.Entities.Usuario;

using BRILATIA.Framework.Libreria.Comun;


using Microsoft.AppCenter.Crashes;

using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Net.Http.Headers;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.App.Services.Interfaces;
using AppTokenDTO = RennoVik.Core.Entities.DTOs.TokenDTO;
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.Core.Entities;
using RennoVik.App.Services.Account.Interfaces;
using RennoVik.App.Services.ApiDefinitions;

namespace RennoVik.App.Services.Account
{
    public class AccountService : IAccountService
    {
        private IAuthenticatedService _apiService;
        private const string UserKey = "user";
        private const string SocialUserKey = "socialuser";
        private const string UserConfigKey = "userconfig";
        private readonly string UserDefault;

        /// <summary>
        /// Named client used only to post to the token endpoint; its BaseAddress is the prefix of
        /// the token URL built in RequestAuthTokenAsync.
        /// </summary>
        private HttpClient _httpClient;

        private ICurrentConfiguration _currentConfiguration;
        private ISecureStorageService _secureStorageService;

        public AccountService(IHttpClientFactory httpClientFactory, ICurrentConfiguration currentConfiguration, ISecureStorageService secureStorageService, IAuthenticatedService apiService)
        {
            this._httpClient = httpClientFactory.CreateClient("AguasClient");
            this._currentConfiguration = currentConfiguration;
            this._secureStorageService = secureStorageService;
            this._apiService = apiService;
        }

        /// <summary>
        /// Each read deserializes the stored JSON again and returns a new object, so changes to
        /// that object are kept only after it is assigned back through the setter. A missing or
        /// empty value reads as null.
        /// </summary>
        public User ActualUser
        {
            get
            {
                var s = AppSettings.GetValueOrDefault(UserKey, UserDefault);
                if (!string.IsNullOrEmpty(s))
                {
                    return JsonSerializer.Deserialize<User>(s);
                }
                else return null;
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>(UserKey, JsonSerializer.Serialize<User>(value));
            }
        }

        /// <summary>
        /// Same storage pattern as ActualUser under its own key; only social token requests fill
        /// it, and LogOff does not clear it.
        /// </summary>
        public User SocialUser
        {
            get
            {
                var s = AppSettings.GetValueOrDefault(SocialUserKey, UserDefault);
                if (!string.IsNullOrEmpty(s))
                {
                    return JsonSerializer.Deserialize<User>(s);
                }
                else return null;
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>(SocialUserKey, JsonSerializer.Serialize<User>(value));
            }
        }

        /// <summary>
        /// Same JSON-in-settings pattern; nothing in this class assigns it.
        /// </summary>
        public UserConfig UserConfig
        {
            get
            {
                var s = AppSettings.GetValueOrDefault(UserConfigKey, UserDefault);
                if (!string.IsNullOrEmpty(s))
                {
                    return JsonSerializer.Deserialize<UserConfig>(s);
                }
                else return null;
            }
            set
            {
                AppSettings.AddOrUpdateValue<string>(UserConfigKey, JsonSerializer.Serialize<UserConfig>(value));
            }
        }

        /// <summary>
        /// Removes the stored user and token first, then requests a new client-credentials token.
        /// The result of that request is ignored, so after LogOff the user is gone whether or not
        /// the app token was obtained.
        /// </summary>
        public async Task LogOff(CancellationToken ct)
        {
            AppSettings.Remove(UserKey);
            this._secureStorageService.RemoveAuthToken();
            this.ActualUser = null;
            await this.RequestAppTokenAsync(ct);
        }

        /// <summary>
        /// Checks in order of privilege: a valid user session wins. If the user's token cannot be
        /// renewed, HaveValidUserTokenAsync has already logged off, and the app-token check that
        /// follows can still report an anonymous session.
        /// </summary>
        public async Task<LoginStateEnum> GetLoginStateAsync(CancellationToken ct)
        {
            if (await this.HaveAutenticatedUser(ct))
            {
                return LoginStateEnum.Logged;
            }
            else if (await this.HaveValidAppTokenAsync(ct))
            {
                return LoginStateEnum.AnonymousLogged;
            }
            else
            {
                return LoginStateEnum.NotLogged;
            }
        }

        public async Task<bool> HaveValidAppTokenAsync(CancellationToken ct)
        {
            var token = await this._secureStorageService.GetAuthTokenAsync();
            if (token != null)
            {
                // Despite the variable name, renewal starts once the token expires within three
                // hours. For example, a token expiring at 14:00 is renewed at any check made after
                // 11:00.
                var expiresInOneHour = DateTime.Now.AddHours(3) > token.ExpiresAt;
                if (expiresInOneHour)
                {
                    var refreshTokenRequested = await this.RequestAppTokenAsync(ct);
                    if (!refreshTokenRequested)
                    {
                        // LogOff itself requests another app token, so a failed renewal here leads
                        // to a second attempt, but the method still returns false.
                        await this.LogOff(ct);
                    } 
                    return refreshTokenRequested;
                }
                return true;
            }
            else
            {
                // With no stored token, a first app token is requested right away.
                return await this.RequestAppTokenAsync(ct);
            }
        }

        public async Task<bool> HaveValidUserTokenAsync(CancellationToken ct)
        {
            var token = await this._secureStorageService.GetAuthTokenAsync();
            // A user session needs both a stored token and a stored user. If either is missing,
            // the session is treated as invalid and cleared.
            if (token != null && this.ActualUser != null)
            {
                var expiresInOneHour = DateTime.Now.AddHours(3) > token.ExpiresAt;
                if (expiresInOneHour)
                {
                    // User tokens are renewed with the stored user id, not by asking for the
                    // password again.
                    var refreshTokenRequested = await this.RefreshTokenAsync(ct, this.ActualUser.UserId);
                    if (!refreshTokenRequested)
                    {
                        await this.LogOff(ct);
                    }
                    return refreshTokenRequested;
                }
                return true;
            }
            else
            {
                await this.LogOff(ct);
                return false;
            }
        }

        public async Task<bool> RequestAppTokenAsync(CancellationToken ct)
        {
            // The configuration values are joined in without URL encoding. isGuestToken is true,
            // so no user is written from this token.
            var body = "grant_type=client_credentials&client_id=" + this._currentConfiguration.ClientId + "&client_secret=" + this._currentConfiguration.ClientSecret + "&provider=application&scope=" + this._currentConfiguration.Scope;

            return await this.RequestAuthTokenAsync(ct, body, true, false);
        }

        public async Task<bool> RequestUserTokenAsync(CancellationToken ct, string username, string password)
        {
            // The username and password are URL-encoded so that characters such as '&' or '='
            // cannot split the form fields. For example, the password "a&b" is sent as "a%26b".
            var body = string.Format("grant_type={0}&client_id={1}&client_secret={2}&username={3}&password={4}&provider=userpassword&scope={5}&platform=APP-{6}&version={7}",
                                            "client_credentials",
                                            this._currentConfiguration.ClientId,
                                            this._currentConfiguration.ClientSecret,
                                            WebUtility.UrlEncode(username),
                                            WebUtility.UrlEncode(password),
                                            this._currentConfiguration.Scope,
                                            DeviceInfo.Platform,
                                            DeviceInfo.VersionString);

            return await this.RequestAuthTokenAsync(ct, body, false, false);
        }

        /// <summary>
        /// Asks the server for a new user token by user id; on success ActualUser is rebuilt from
        /// the new token's claims.
        /// </summary>
        public async Task<bool> RefreshTokenAsync(CancellationToken ct, int userId)
        {
            var body = string.Format("grant_type={0}&client_id={1}&client_secret={2}&userId={3}&provider=userid&scope={4}&platform=APP-{5}&version={6}",
                                            "client_credentials",
                                            this._currentConfiguration.ClientId,
                                            this._currentConfiguration.ClientSecret,
                                            userId,
                                            this._currentConfiguration.Scope,
                                            DeviceInfo.Platform,
                                            DeviceInfo.VersionString);

            return await this.RequestAuthTokenAsync(ct, body, false, false);
        }

        /// <summary>
        /// When socialUser is given, the external token and the profile fields are URL-encoded and
        /// sent as well; otherwise only the token goes, unencoded. isSocialToken routes the
        /// resulting user to SocialUser instead of ActualUser.
        /// </summary>
        public async Task<bool> RequestSocialUserTokenAsync(CancellationToken ct, string socialToken, string provider, string platform, SocialUser socialUser = null)
        {
            string body;
            if (socialUser != null) {
                body = "grant_type=client_credentials" +
                       "&client_id=" + this._currentConfiguration.ClientId +
                       "&client_secret=" + this._currentConfiguration.ClientSecret +
                       "&external_token=" + WebUtility.UrlEncode(socialToken) +
                       "&social_email=" + WebUtility.UrlEncode(socialUser.Email) +
                       "&social_firstname=" + WebUtility.UrlEncode(socialUser.FirstName) +
                       "&social_lastname=" + WebUtility.UrlEncode(socialUser.LastName) +
                       "&provider=" + provider +
                       "&platform=APP-" + platform +
                       "&scope=" + this._currentConfiguration.Scope +
                       "&version=" + DeviceInfo.VersionString;

            }
            else {
                body = "grant_type=client_credentials" +
                       "&client_id=" + this._currentConfiguration.ClientId +
                       "&client_secret=" + this._currentConfiguration.ClientSecret +
                       "&external_token=" + socialToken +
                       "&provider=" + provider +
                       "&platform=APP-" + platform +
                       "&scope=" + this._currentConfiguration.Scope +
                       "&version=" + DeviceInfo.VersionString;
            }
            return await this.RequestAuthTokenAsync(ct, body, false, true);
        }

        /// <summary>
        /// The shared token request. It returns true only when the server answers with a success
        /// status and the token, and for non-guest tokens the user claims, are read without error.
        /// Network and parse failures are reported to crash tracking and return false.
        /// </summary>
        private async Task<bool> RequestAuthTokenAsync(CancellationToken ct, string param, bool isGuestToken = false, bool isSocialToken = false)
        {
            try
            {
                // Returns false at once without internet access, and makes no request.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    return false;

                this._httpClient.DefaultRequestHeaders
                                .Accept
                                .Add(new MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded"));

                // The path is appended straight after BaseAddress, so the base address needs its
                // trailing slash for the URL to be correct.
                Uri uri = new Uri(string.Format("{0}connect/token", this._httpClient.BaseAddress));

                var content = new StringContent(param, Encoding.UTF8, "application/x-www-form-urlencoded");

                HttpResponseMessage response = await this._httpClient.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    AppTokenDTO token = JsonSerializer.Deserialize<AppTokenDTO>(await response.Content.ReadAsStringAsync());
                    JwtSecurityToken jsonToken = new JwtSecurityTokenHandler().ReadToken(token.AccessToken) as JwtSecurityToken;
                    // The expiry is computed locally from the lifetime in seconds. For example, an
                    // ExpiresIn of 3600 received at 10:00 gives 11:00, which the three-hour check
                    // treats as due for renewal right away.
                    token.ExpiresAt = DateTime.Now.AddSeconds(Convert.ToInt64(token.ExpiresIn));
                    // The token is saved before the claims are read, so a missing claim below
                    // makes the method return false while leaving the new token stored.
                    this._secureStorageService.SetAuthToken(token);

                    if (!isGuestToken)
                    {
                        // Each claim is looked up with First, which throws when a claim is absent;
                        // the catch below turns that into false. The "id" claim must parse as an
                        // int.
                        var user = new User
                        {
                            UserId = Convert.ToInt32(jsonToken.Claims.First(claim => claim.Type == "id").Value),
                            Name = jsonToken.Claims.First(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname").Value,
                            SurName = jsonToken.Claims.First(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname").Value,
                            Email = jsonToken.Claims.First(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress").Value
                        };

                        if (isSocialToken)
                        {
                            this.SocialUser = user;
                        }
                        else
                        {
                            this.ActualUser = user;
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        /// <summary>
        /// Shared settings store from the Settings plugin, backing the three JSON properties.
        /// </summary>
        private ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }

        /// <summary>
        /// The null check runs first, so with no stored user HaveValidUserTokenAsync is not called
        /// and no logoff happens here.
        /// </summary>
        private async Task<bool> HaveAutenticatedUser(CancellationToken ct)
        {
            return this.ActualUser != null && await this.HaveValidUserTokenAsync(ct);
        }

        /// <summary>
        /// Forwards the request to the account API through the authenticated REST client and
        /// returns the server's result unchanged.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> PostChangeNewPasswordAsync(CancellationToken ct, ChangePasswordModel changePasswordModel)
        {
            return await this._apiService.GetRestService<IAccountApiDefinition>().PostChangeNewPassword(ct, changePasswordModel);
        }
    }
}
