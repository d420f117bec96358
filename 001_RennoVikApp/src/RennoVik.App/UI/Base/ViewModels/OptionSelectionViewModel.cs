/*
 * Backs a popup that lists the publicly available claim types and lets the user pick one.
 * OnAppearing gives the view model a fresh token source and starts Search, which fills
 * SearchResultItems from the GetPublicClaimsAvailable use case. Choosing an item broadcasts it
 * through MessagingCenter and closes the popup, while the close command only closes it. All three
 * paths share IsBusy as a guard against overlapping work.
 */
using RennoVik.App.Domain.Claims;
using RennoVik.App.Domain.Common;
using RennoVik.App.UseCases.Claim;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Base.ViewModels
{
    public class OptionSelectionViewModel : BaseViewModel
    {
        #region Binded Properties
        public Command SearchCommand { get; }
        public Command ClosePopupCommand { get; }
        public Command UpdateSelectedItemCommand { get; }

        
        private ObservableCollection<ClaimFormalityModel> _searchResultItems;
        public ObservableCollection<ClaimFormalityModel> SearchResultItems
        {
            get => _searchResultItems;
            set => SetProperty(ref _searchResultItems, value);
        }        
        #endregion
        
        private readonly GetPublicClaimsAvailable _getPublicClaimsAvailable;

        

        public OptionSelectionViewModel(GetPublicClaimsAvailable getPublicClaimsAvailable)
        {
            
            _getPublicClaimsAvailable = getPublicClaimsAvailable;
            ClosePopupCommand = new Command(OnClosePopupCommandClicked);
            UpdateSelectedItemCommand = new Command<ClaimFormalityModel>(OnUpdateSelectedItem);
            SearchResultItems = new ObservableCollection<ClaimFormalityModel>();
            
        }
        internal void OnAppearing()
        {
                                
            // A new source per appearance gives this search its own token, so cancelling it does
            // not affect later appearances.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();            
            // Not awaited; Search catches its own exceptions, so failures do not escape here.
            Search().ConfigureAwait(false);
        }

        async void OnUpdateSelectedItem(ClaimFormalityModel claim)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            
            // Sent before the popup is popped, so subscribers to ClaimTypeSelected receive the
            // chosen claim while the popup is still open.
            MessagingCenter.Send(new GenericMessage(), "ClaimTypeSelected", claim);

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            IsBusy = false;
            
        }

        async void OnClosePopupCommandClicked(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }

        async Task Search()
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;
            try
            {
                var claims = await _getPublicClaimsAvailable.Invoke(CancellationTokenSource.Token);
                // A null Data leaves the list as it is. Items are added one by one to the bound
                // collection, so the view sees each insertion.
                if (claims.Data!=null)
                {
                    foreach (var item in claims.Data)
                    {
                        SearchResultItems.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Both cancellation and use-case failures land here and are reported to App
                // Center.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                this.IsBusy = false;
            };
        }

    }
}
