using Xamarin.Forms;

namespace RennoVik.App.Framework.Controls
{
    // En Android lo dibuja CustomWebViewRenderer (004), que se queda con los toques de la página.
    public class CustomWebView : WebView
    {
    }
}
