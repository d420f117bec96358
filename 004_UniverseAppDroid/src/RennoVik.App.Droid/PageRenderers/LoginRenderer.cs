/*
 * Runs an external-provider OAuth login when the provider login page appears. It creates the
 * shared static OAuthWeb, connects its completion and error events to the page's success and
 * failure actions, and starts the authorization-code request. The interceptor activities later use
 * this same static AuthWeb to deliver the redirect URI.
 */
using Android.Content;
using RennoVik.App.Framework.Config;
using RennoVik.App.UI.Login.Views;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RennoVik.App.Droid.PageRenderers
{
    public class LoginRenderer : PageRenderer
    {
        public static OAuth2Authenticator Auth;
        public static OAuthWeb AuthWeb;

        public LoginRenderer(Context context) : base(context)
        {

        }
        /// <summary>
        /// Kept per renderer instance, so the login starts only on the first element change and not
        /// again when the element is replaced.
        /// </summary>
        bool showLogin = true;

        protected async override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            var loginPage = (Element as ProviderLoginPage);
            if (showLogin)
            {
                showLogin = false;

                AuthWeb = new OAuthWeb(loginPage.ClientId, loginPage.PackageName);

                AuthWeb.Completed += async (sender, token) =>
                {
                    // A null or empty token counts as a failed login.
                    if (!string.IsNullOrEmpty(token))
                    {
                        await loginPage.SuccessfulLoginAction(token);
                    }
                    else
                    {
                        await loginPage.FailedLoginAction("No se pudo autenticar");
                    }
                };

                AuthWeb.Error += async (sender, eventArgs) =>
                {
                    await loginPage.FailedLoginAction("No se pudo autenticar");
                };

                try
                {
                    // Exceptions thrown while starting the request go to the same failure action
                    // as the Error event.
                    await AuthWeb.GetAuthorizationCodeAsync(loginPage.Provider);
                }
                catch (System.Exception)
                {
                    await loginPage.FailedLoginAction("No se pudo autenticar");
                }
            }
        }
    }
}
