/*
 * Code-behind for the guest home page that takes its view model from the app's service provider,
 * binds the page to it and tells it whenever the page appears.
 */
using RennoVik.App.UI.Home.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Home.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class GuestHomePage
    : ContentPage
  {
    private GuestHomeViewModel _viewModel;

    public GuestHomePage()
    {
      InitializeComponent();
      _viewModel = App.ServiceProvider.GetService<GuestHomeViewModel>();
      BindingContext = _viewModel;
    }

    protected override void OnAppearing() {
      base.OnAppearing();
      // Runs on every appearance, not only the first.
      _viewModel.OnAppearing();
    }
  }
}
