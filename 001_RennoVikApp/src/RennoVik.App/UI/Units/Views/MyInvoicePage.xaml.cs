/*
 * Binds the page to a view model from the app's service provider. While the page is visible, it
 * passes "RequestPermissionsResult" messages to that view model. Leaving the page stops the
 * messages and cancels the view model's pending work.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Units.ViewModels;
using RennoVik.App.UI.Units.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyInvoicePage : ContentPage
    {
        MyInvoiceViewModel _viewModel;

        public MyInvoicePage()
        {
            InitializeComponent();
            _viewModel = App.ServiceProvider.GetService<MyInvoiceViewModel>();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();

            // Subscribing here and unsubscribing in OnDisappearing limits delivery to when the
            // page is shown.
            MessagingCenter.Subscribe<GenericMessage, Dictionary<string, int>>(this, "RequestPermissionsResult", (s, a) => {

                // The returned task is not awaited, so the handler returns immediately.
                _viewModel.RequestPermissionsResult(a).ConfigureAwait(false);

            });
            _viewModel.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<GenericMessage, Dictionary<string, int>>(this, "RequestPermissionsResult");
            // Work observing this source's token sees cancellation once the page is left.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;

        }

    }
}
