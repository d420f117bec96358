/*
 * Runs the invoices-and-payment screen, with a view model from the app's service provider as its
 * binding context. While the page is visible, it turns three MessagingCenter keys into calls on
 * the view model. Leaving the page drops those listeners and cancels the view model's work.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Units.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoicesPaymentPage : ContentPage
    {
        private InvoicesPaymentViewModel _viewModel;

        public InvoicesPaymentPage()
        {
            InitializeComponent();

            // Resolved once per page instance, so every appearance of this page uses the same view
            // model.
            _viewModel = App.ServiceProvider.GetService<InvoicesPaymentViewModel>();

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing here and unsubscribing in OnDisappearing keeps handlers live only while
            // shown and avoids double registration.
            MessagingCenter.Subscribe<GenericMessage>(this, "ConfirmGenerateDebtBalanceFromMyInvoices", obj =>
            {
                // The handler starts the task and returns without waiting for it.
                _viewModel.GenerateDebtBalance().ConfigureAwait(false);
            });

            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateInvoices", obj =>
            {
                _viewModel.GetInvoiceData().ConfigureAwait(false);
            });

            MessagingCenter.Subscribe<GenericMessage>(this, "ConfirmAdhereToOnlineInvoiceFromMyInvoices", obj =>
            {
                _viewModel.AdhereToOnlineInvoice().ConfigureAwait(false);
            });

            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<GenericMessage>(this, "ConfirmGenerateDebtBalanceFromMyInvoices");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateInvoices");

            MessagingCenter.Unsubscribe<GenericMessage>(this, "ConfirmAdhereToOnlineInvoiceFromMyInvoices");

            // Signals the view model's token so work started while visible can stop, then clears
            // the busy flag.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }
    }
}
