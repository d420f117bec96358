/*
 * Popup page whose layout comes entirely from its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPopup : PopupPage
    {
        public LoadingPopup ()
        {
            // Loads the XAML-declared content; without this call the popup is blank.
            InitializeComponent();
        }
    }
}
