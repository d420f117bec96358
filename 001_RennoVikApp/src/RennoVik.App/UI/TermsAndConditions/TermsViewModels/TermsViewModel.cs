/*
 * Loads the terms text for the terms page and closes the modal that shows it. OnAppearing awaits
 * the GetTerms use case with a fresh cancellation token and puts the result in TermsAndConditions.
 * The close command pops the modal. Both paths return early while IsBusy is set, so they never
 * overlap.
 */
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using System;
using RennoVik.App.UseCases.Terms;
using System.Threading;
using Xamarin.Forms;

namespace RennoVik.App.UI.TermsAndConditions.TermsViewModels
{
    public class TermsViewModel : BaseViewModel
    {
        IRoutingService _routingService;
        GetTerms _getTerms;
        private string _termsAndConditions;
        public Command CloseCommand { get; }

        public TermsViewModel(IRoutingService routingService, GetTerms getTerms)
        {
            _routingService = routingService;
            _getTerms = getTerms;

            CloseCommand = new Command(OnCloseClicked);

            ShowPhone = true;
        }

        public string TermsAndConditions
        {
            get { return _termsAndConditions; }
            set { SetProperty(ref _termsAndConditions, value); }
        }

        private async void OnCloseClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // IsBusy stays set during the pop, so repeated taps cannot pop a second modal.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            IsBusy = false;
        }

        public async void OnAppearing()
        {
            // The source is replaced before the busy check, so the page's OnDisappearing has a
            // source to cancel even when the load is skipped.
            CancellationTokenSource = new CancellationTokenSource();
            if (IsBusy)
                return;

                IsBusy = true;
            
            TermsAndConditions = await _getTerms.Invoke(CancellationTokenSource.Token);

            IsBusy = false;

        }

    }
}
