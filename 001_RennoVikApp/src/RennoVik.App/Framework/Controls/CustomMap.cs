using Xamarin.Forms.Maps;

namespace RennoVik.App.Framework.Controls
{
    // En Android lo dibuja CustomMapRenderer (004).
    public class CustomMap : Map
    {
    }
}
