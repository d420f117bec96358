/*
 * Shows one public claim's detail as a three-step view. The caller sets PublicClaimRequest first.
 * OnAppearing then creates a fresh cancellation source and requests the detail from the
 * GetPublicClaimDetail use case. On success it stores the claim, centres Map on the claim's
 * coordinates and sizes the image area. On failure it shows an error popup. Next and Previous move
 * a page counter that decides which one of ShowStep1 to ShowStep3 is true. Close cancels a pending
 * request before leaving the modal. IsBusy is shared by the image command and the data load so
 * that neither starts while the other runs.
 */
using RennoVik.App.Domain.Claims;
using RennoVik.App.Framework.Controls;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.PublicClaims.Views;
using RennoVik.App.UseCases.Claim;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RennoVik.App.UI.PublicClaims.ViewModels
{
    public class PublicClaimDetailViewModel: BaseViewModel
    {
        #region Members

        GetPublicClaimDetail _getPublicClaimDetail;
        IRoutingService _routingService;

        private bool _publicClaimLoaded;

        private string _tituloReclamo;
        private PublicClaimModel _publicClaim;
        private ClaimModel _publicClaimRequest;
        private int _imagenesLayoutHeigth;

        /// <summary>
        /// Page counter that UpdateActualStep maps onto the three ShowStep flags. It is not
        /// clamped, so it can drop below 1 or rise above 3.
        /// </summary>
        private int _actualPage;
        private bool _showStep1;
        private double _stepContentHeight;
        private bool _showStep2;
        private bool _showStep3;

        #endregion
        #region Commands

        public Command NextCommand { get; }
        public Command PreviusCommand { get; }
        public Command CloseCommand { get; }
        public Command ViewImageCommand { get; }

        #endregion
        #region Constructor

        public PublicClaimDetailViewModel(GetPublicClaimDetail getPublicClaimDetail,
                                                IRoutingService routingService)
        {
            _getPublicClaimDetail = getPublicClaimDetail;
            _routingService = routingService;

            NextCommand = new Command(OnNextClicked);
            PreviusCommand = new Command(OnPreviousClicked);
            CloseCommand = new Command(OnCloseClicked);
            ViewImageCommand = new Command<string>(OnViewImageClicked);

            // The view starts on step 1, and the step area takes 60% of the device display height.
            ShowStep1 = true;
            _actualPage = 1;
            StepContentHeight = DeviceDisplayHeight * 0.6;
        }

        #endregion
        #region Properties

        public bool PublicClaimLoaded { get { return _publicClaimLoaded; } set { SetProperty(ref _publicClaimLoaded, value); } }
        public string TituloReclamo { get { return _tituloReclamo; } set { SetProperty(ref _tituloReclamo, value); } }
        public PublicClaimModel PublicClaim
        {
            get { return _publicClaim; }
            set 
            { 
                // PublicClaimLoaded is updated before the claim is stored, so assigning null also
                // clears the loaded flag.
                PublicClaimLoaded = value != null;
                SetProperty(ref _publicClaim, value); 
            }
        }
        public ClaimModel PublicClaimRequest
        {
            get { return _publicClaimRequest; }
            set 
            { 
                // The value must not be null, because its Number is read to build the title before
                // the request is stored.
                TituloReclamo = $"Detalle reclamo nro {value.Number}";
                SetProperty(ref _publicClaimRequest, value); 
            }
        }
        public int ImagenesLayoutHeigth {
            get { return _imagenesLayoutHeigth; }
            set { SetProperty(ref _imagenesLayoutHeigth, value); }
        }
        public CustomMap Map { get; set; }

        public double StepContentHeight { get { return _stepContentHeight; } set { SetProperty(ref _stepContentHeight, value); } }

        public bool ShowStep1
        {
            get { return _showStep1; }
            set { SetProperty(ref _showStep1, value); }
        }

        public bool ShowStep2
        {
            get { return _showStep2; }
            set { SetProperty(ref _showStep2, value); }
        }

        public bool ShowStep3
        {
            get { return _showStep3; }
            set { SetProperty(ref _showStep3, value); }
        }

        #endregion
        #region Commands

        /// <summary>
        /// Cancels the shared token only while a load is running, so the pending detail request
        /// stops before the modal is popped.
        /// </summary>
        private async void OnCloseClicked(object obj)
        {
            if (IsBusy)
            {
                CancellationTokenSource.Cancel();
            }
            await _routingService.GoBackModal();
        }
        private async void OnViewImageClicked(string url)
        {
            // The IsBusy guard keeps a second tap from stacking another image popup while one is
            // still being pushed. IsBusy is reset after the push or after a tracked error.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            try
            {
                var popup = new PublicClaimImagePage(url);

                popup.Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.CloseWhenBackgroundIsClicked = false;
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            IsBusy = false;
        }
        private void OnNextClicked(object obj)
        {
            _actualPage++;
            UpdateActualStep();
        }

        /// <summary>
        /// Clears all three flags first so that exactly one step is visible. A counter outside 1 to
        /// 3 falls to the default and shows step 1 while keeping its value. For example, Previous
        /// on page 1 gives 0, which shows step 1.
        /// </summary>
        private void UpdateActualStep()
        {
            ShowStep1 = false;
            ShowStep2 = false;
            ShowStep3 = false;

            switch (_actualPage)
            {
                case 1:
                    ShowStep1 = true;
                    break;
                case 2:
                    ShowStep2 = true;
                    break;
                case 3:
                    ShowStep3 = true;
                    break;
                default:
                    ShowStep1 = true;
                    break;
            }
        }

        private void OnPreviousClicked(object obj)
        {
            _actualPage--;
            UpdateActualStep();
        }

        #endregion
        #region Methods

        public void SetMapLocation(string latitud, string longitud)
        {
            // Parsing uses en-US so that a "." decimal separator is read the same on any device
            // culture. For example, "-34.6" parses to -34.6.
            var culture = new CultureInfo("en-US");            
            if(!String.IsNullOrEmpty(latitud) 
                    && !String.IsNullOrEmpty(longitud))
            {
                double lat, lng;
                var canParseLat = Double.TryParse(latitud, NumberStyles.Any, culture, out lat);
                var canParseLng = Double.TryParse(longitud, NumberStyles.Any, culture, out lng);
                // The map moves only when both coordinates parse; otherwise the current region is
                // kept. Map must already be assigned when a valid pair arrives.
                if (canParseLat && canParseLng)
                {
                    var newMovePos = new Position(lat, lng);
                    // Centres the map on the claim with a 0.3-mile radius.
                    Map.MoveToRegion(MapSpan.FromCenterAndRadius(newMovePos, Distance.FromMiles(0.3)));
                }
            }
        }

        #endregion
        #region GetDataMethods
        async Task GetPublicClaimDetail()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // A Number that Convert.ToInt32 cannot convert throws, and the catch below tracks
                // that exception.
                var reqModel = new PublicClaimDetailRequestModel()
                {
                    ClaimNumber = Convert.ToInt32(PublicClaimRequest.Number),
                    ClaimType = PublicClaimRequest.Type
                };
                // Uses the token created in OnAppearing, so OnCloseClicked can cancel this call.
                var claimResp = await _getPublicClaimDetail.Invoke(CancellationTokenSource.Token, reqModel);
                if (claimResp != null
                        && claimResp.IsSuccess
                        && claimResp.Data != null)
                {
                    PublicClaim = claimResp.Data;
                    SetMapLocation(PublicClaim.Latitud, PublicClaim.Longitud);
                    if(PublicClaim.ImagenesUrl != null 
                            && PublicClaim.ImagenesUrl.Any())
                    {
                        // Images are laid out in two columns, with 150 units per row. For example,
                        // 3 images give Ceiling(1.5) = 2 rows, so the height is 300. A null or
                        // empty list leaves the height unchanged.
                        var dosColumns = (int)Math.Ceiling((PublicClaim.ImagenesUrl.Count / 2.0d));
                        ImagenesLayoutHeigth = (dosColumns) * 150;
                    }
                }
                else
                {
                    // Shows the first service message when there is one; OpenResultPopup falls
                    // back to a default text when it is null or empty.
                    var mensaje = claimResp?.Messages?.FirstOrDefault();
                    await OpenResultPopup(mensaje);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs on success, failure and exception, so the busy guard never stays set after
                // a load.
                IsBusy = false;
            }
        }

        private async Task OpenResultPopup(string errorMessage = null)
        {
            // The second argument is passed as false in every call here.
            var popup = new ResultPopup(
                            !string.IsNullOrEmpty(errorMessage)
                            ? errorMessage
                            : "Ocurrió un problema al intentar obtener el reclamo.", 
                        false);

            popup.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = false;
            await PopupNavigation.Instance.PushAsync(popup);
        }

        #endregion
        #region Base Methods

        internal async void OnAppearing()
        {
            // A new source is created on each appearance, so a source already cancelled by an
            // earlier close does not cancel this load.
            CancellationTokenSource = new CancellationTokenSource();

            await GetPublicClaimDetail()
                        .ConfigureAwait(false);
        }
        #endregion
    }
}
