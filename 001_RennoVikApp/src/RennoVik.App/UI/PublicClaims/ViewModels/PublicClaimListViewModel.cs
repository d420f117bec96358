/*
 * Loads the signed-in user's public claims into a bindable list and offers commands to open a
 * claim's detail or start a new claim. OnAppearing shows the list and starts loading only when
 * App.ActualUser is set; otherwise it hides the list. The load goes through the GetPublicClaims
 * use case with a fresh cancellation token. It replaces Items only when claims come back, sizing
 * the list at 75 units per item. Both commands share IsBusy with the load, log a telemetry beat,
 * then navigate through the routing service.
 */
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Domain.Claims;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.PublicClaims.Views;
using RennoVik.App.UseCases.Claim;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.PublicClaims.ViewModels
{
    public class PublicClaimListViewModel: BaseViewModel
    {
        #region Members
 
        IRoutingService _routingService;
        GetPublicClaims _getClaims;
        private bool _showList;
        private GridLength _contentRowHeight;
        private ObservableCollection<ClaimModel> _items;
        private double _itemsHeight;

        #endregion
        #region Constructor

        public PublicClaimListViewModel(GetPublicClaims getClaims, 
                                        IRoutingService routingService)
        {
            _getClaims = getClaims;

            GeneratePublicClaimCommand = new Command(OnGeneratePublicClaimClicked);
            ClaimDetailCommand = new Command<ClaimModel>(OnDetailClicked);

            // The content row is a fixed height of 60% of the device display.
            ContentRowHeight = new GridLength(DeviceDisplayHeight * 0.6, GridUnitType.Absolute);
            _routingService = routingService;
        }
        #endregion

        #region Commands

        public Command GeneratePublicClaimCommand { get; }
        public Command ClaimDetailCommand { get; }

        #endregion
        #region Command Methods
        private async void OnDetailClicked(ClaimModel obj)
        {
            // Shares IsBusy with GetClaims, so a detail tap is ignored while claims are loading or
            // another navigation is in progress.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Logs the claim number with the beat, so obj must not be null.
            TelemetryHelper.Beat(this, "BTN_RECLAMO_DETALLE", $"{obj.Number}");

            // IsBusy is cleared only after the modal push completes.
            await _routingService.PushModal(new PublicClaimDetailPage(obj));
            IsBusy = false;
        }
        private async void OnGeneratePublicClaimClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_RECLAMO_NUEVO_VIA_PUBLICA", "");

            await _routingService.NavigateTo("generatepublicclaim");
            IsBusy = false;
        }

        #endregion
        #region Properties

        public bool ShowList
        {
            get { return _showList; }
            set { SetProperty(ref _showList, value); }
        }
        public GridLength ContentRowHeight
        {
            get { return _contentRowHeight; }
            set { SetProperty(ref _contentRowHeight, value); }
        }

        public ObservableCollection<ClaimModel> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }
        public double ItemsHeight
        {
            get { return _itemsHeight; }
            set { SetProperty(ref _itemsHeight, value); }
        }
        #endregion
        #region BaseMethods
        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();
            if (App.ActualUser != null)
            {
                ShowList = true;
                // Not awaited, so OnAppearing returns at once. GetClaims catches and tracks its
                // own exceptions.
                GetClaims()
                    .ConfigureAwait(false);
            }
            else
            {
                ShowList = false;
            }
        }
        #endregion

        #region GetData
        public async Task GetClaims()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // Any exception from the service call, including cancellation of the token, is
                // tracked and does not reach the caller.
                await GetClaimsFromService();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetClaimsFromService()
        {
            var resp = await _getClaims.Invoke(CancellationTokenSource.Token);
            // On a failed, null or empty response, the previous Items and ItemsHeight are kept.
            if (resp != null
                && resp.IsSuccess
                && resp.Data != null
                && resp.Data.PublicClaims != null
                && resp.Data.PublicClaims.Any())
            {
                Items = new ObservableCollection<ClaimModel>(resp.Data.PublicClaims);
                // Each row takes 75 units. For example, 4 claims give a height of 300.
                ItemsHeight = resp.Data.PublicClaims.Count * 75;
            }
        }
        #endregion
    }
}
