/*
 * Resolves its view model from the app's service provider, binds the page to it, and forwards
 * appearing and web view navigation events to it. A navigation's target URL goes to the view
 * model, and a finished navigation clears its busy flag.
 */
using System;
using RennoVik.App.UI.ShoppingCart.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.ShoppingCart.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayoutPage : ContentPage
    {
        private PayoutViewModel _viewModel;
        public PayoutPage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<PayoutViewModel>();
            BindingContext = _viewModel;
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Calls the base first so the view model runs after the standard appearing handling.
            _viewModel.OnAppearing();
        }

        /// <summary>
        /// Async void because event handlers must return void.
        /// </summary>
        private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            await _viewModel.OnNavigating(e.Url);
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            _viewModel.IsBusy = false;
        }

        private void CustomWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
           
        }
    }
}
