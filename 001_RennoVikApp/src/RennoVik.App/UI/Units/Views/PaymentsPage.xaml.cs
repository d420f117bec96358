/*
 * Hosts the payments view, taking its view model from the app's service provider and binding it.
 * While visible, the page listens for two messages, one to reload invoice data and one to confirm
 * adhering to online invoicing. Leaving the page removes these subscriptions, cancels the view
 * model's token source and clears its busy flag.
 */
using System;
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Units.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsPage : ContentPage
    {
        private PaymentsViewModel _viewModel;
        public PaymentsPage()
        {
            InitializeComponent();

            _viewModel = App.ServiceProvider.GetService<PaymentsViewModel>();

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateInvoices", obj =>
            {
                _viewModel.GetInvoiceData().ConfigureAwait(false);
            });

            MessagingCenter.Subscribe<GenericMessage>(this, "ConfirmAdhereToOnlineInvoiceFromMyInvoicesThis", obj =>
            {
                _viewModel.AdhereToOnlineInvoice().ConfigureAwait(false);
            });

            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Unsubscribing here pairs with the subscriptions in OnAppearing, so each appearance
            // leaves a single handler per message.
            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateInvoices");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "ConfirmAdhereToOnlineInvoiceFromMyInvoicesThis");
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
