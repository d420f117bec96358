/*
 * Code-behind for a compiled XAML control template, whose constructor loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePageTemplate : ControlTemplate
    {
        public BasePageTemplate()
        {
            // Builds the template contents defined in the paired XAML.
            InitializeComponent();
        }
    }
}
