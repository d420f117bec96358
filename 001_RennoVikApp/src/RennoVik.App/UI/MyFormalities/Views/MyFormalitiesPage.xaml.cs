/*
 * Builds the page from its compiled XAML, then fetches a view model from the app's service
 * provider and binds the page to it.
 */
#region Usings

using RennoVik.App.UI.MyFormalities.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace RennoVik.App.UI.MyFormalities.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyFormalitiesPage
    {
        private MyFormalitiesViewModel _viewModel;

        public MyFormalitiesPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<MyFormalitiesViewModel>();

            // XAML bindings without their own source resolve their paths against this view model.
            BindingContext = _viewModel;
        }
    }
}
