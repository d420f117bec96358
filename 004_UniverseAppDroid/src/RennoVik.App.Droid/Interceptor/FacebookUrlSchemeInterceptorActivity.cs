/*
 * Catches the browser redirect that ends a Facebook sign-in, on the authorize host of the app's fb
 * scheme. It hands the redirect URI to the OAuth flow held by LoginRenderer, then brings
 * MainActivity back to the front and closes itself.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using RennoVik.App.Droid.PageRenderers;
using RennoVik.App.Framework.Config;
using BRILATIA.Framework.Social.Enums;
using Xamarin.Essentials;

namespace RennoVik.App.Droid.Interceptor
{
    [Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
    Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
    DataHosts = new[] { "authorize" },
    DataSchemes = new[] { "fbYOUR_FACEBOOK_APP_ID" })]
    public class FacebookUrlSchemeInterceptorActivity : WebAuthenticatorCallbackActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            System.Uri uri = new System.Uri(Intent.Data.ToString());
            App.SuccessExternalLogin = true;
            // LoginRenderer.AuthWeb is static and is set only when LoginRenderer starts a login,
            // so it must already exist when this redirect arrives.
            LoginRenderer.AuthWeb.GetAuthorizationToken(uri, OauthIdentityProviderEnum.FACEBOOK);     
            var intent = new Intent(this, typeof(MainActivity));
            // ClearTop with SingleTop reuses the running MainActivity and drops the activities
            // above it, instead of starting a second copy.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
            Finish();
        }
    }
}
