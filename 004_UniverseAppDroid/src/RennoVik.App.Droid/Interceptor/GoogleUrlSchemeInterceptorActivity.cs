/*
 * Takes the OAuth redirect for Google sign-in, a URL in the package-name scheme with path
 * /oauth2redirect. It marks the external login as succeeded, passes the URI to the LoginRenderer
 * flow with the Google provider, and returns to MainActivity.
 */
namespace RennoVik.App.Droid.Interceptor
{
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using RennoVik.App.Droid.PageRenderers;
    using RennoVik.App.Framework.Config;
    using BRILATIA.Framework.Social.Enums;
    using Xamarin.Essentials;

    [Activity(Label = "GoogleAuthInterceptor", Exported = true)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataSchemes = new[] { "com.rennovik.app.android" },
        //with scheme matching package name 
        DataPaths = new[] { "/oauth2redirect" })]
    public class GoogleUrlSchemeInterceptorActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Intent.Data holds the full redirect URL, with the authorization response in its
            // parameters.
            var uri = new System.Uri(Intent.Data.ToString());
            App.SuccessExternalLogin = true;
            LoginRenderer.AuthWeb.GetAuthorizationToken(uri, OauthIdentityProviderEnum.GOOGLE);
            var intent = new Intent(this, typeof(MainActivity));
            // Reuses the existing MainActivity. Finish keeps this activity off the back stack.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
            Finish();
        }
    }
}
