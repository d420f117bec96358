/*
 * Builds the contact page from its compiled XAML, then takes a ContactViewModel from the app's
 * service provider and uses it as the page's binding source.
 */
using RennoVik.App.UI.Contact.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UsefulData.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        private ContactViewModel _viewModel;

        public ContactPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<ContactViewModel>();
            // Set after InitializeComponent so that the child elements created from XAML inherit
            // this context.
            BindingContext = _viewModel;
        }
    }
}
