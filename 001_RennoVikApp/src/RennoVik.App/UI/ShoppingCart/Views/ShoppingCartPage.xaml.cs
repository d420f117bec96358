namespace RennoVik.App.UI.ShoppingCart.Views
{
    using RennoVik.App.Domain.Common;
    using RennoVik.App.UI.ShoppingCart.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartPage : ContentPage
    {
        private ShoppingCartViewModel _viewModel;

        public ShoppingCartPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<ShoppingCartViewModel>();

            BindingContext = _viewModel;
            // Handing the collection view to the view model must come after InitializeComponent,
            // which creates sc_cv_items.
            _viewModel.CollectionViewItems = sc_cv_items;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing on each appearance stays balanced by the Unsubscribe in OnDisappearing,
            // so handlers don't pile up; the returned task is discarded, not awaited.
            MessagingCenter.Subscribe<GenericMessage>(this, "ConfirmRemoveAll", (obj) =>
            {
                _ = _viewModel.RemoveAllShoppingCart();
            });
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<GenericMessage>(this, "ConfirmRemoveAll");
            // Leaving the page cancels the view model's pending work through its shared token
            // source and clears the busy flag.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
