using Xamarin.Forms;

namespace RennoVik.App.Framework.Controls
{
    // En Android lo dibuja CustomEntryRenderer (004).
    public class CustomEntry : Entry
    {
    }
}
