/*
 * Backs the claims screen, which shows claims for the user's selected unit alongside public claims
 * and switches between them with a tab toggle. OnAppearing copies the selected unit from
 * App.ActualUser, decides which lists are visible and starts GetClaims. GetClaims fetches both
 * lists in one call and sizes them by row count. Buttons open the unit picker popup, the two
 * claim-creation routes or a public claim's detail page. Retry resubmits a claim through
 * PostAddClaim and then reloads the lists. Every command except the tab toggle checks IsBusy, so a
 * tap during another operation is dropped.
 */
using RennoVik.App.Domain.Claims;
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.PublicClaims.Views;
using RennoVik.App.UI.Units.Views;
using RennoVik.App.UseCases.Claim;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class ClaimsViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        private GetClaims _getClaims;
        private PostAddClaim _postAddClaim;

        private bool _showPublic;
        private Unit _selectedUnit;
        private string _selectedUnitLabel;
        private ObservableCollection<ClaimModel> _items;
        /// <summary>
        /// Heights for the two lists, set by GetClaimsFromService at 75 per row.
        /// </summary>
        private double _itemsHeight;
        private bool _showList;
        private ObservableCollection<ClaimModel> _publicItems;
        private double _publicItemsHeight;
        private bool _showPublicList;
        private long _number;
        private ClaimFormalityModel _itemsClaimFormalityModel;
        private GridLength _publicContentRowHeight;
        private GridLength _unitContentRowHeight;

        public Command UnitSelectionCommand { get; }
        public Command GenerateClaimCommand { get; }
        public Command GeneratePublicClaimCommand { get; }
        public Command RetryCommand { get; }
        public Command TabSelectionCommand { get; }
        public Command PublicClaimDetailCommand { get; }

        public bool ShowPublic { get => _showPublic; set => SetProperty(ref _showPublic, value); }
        public Unit SelectedUnit { get => _selectedUnit; set => SetProperty(ref _selectedUnit, value); }
        public string SelectedUnitLabel { get => _selectedUnitLabel; set => SetProperty(ref _selectedUnitLabel, value); }
        public ObservableCollection<ClaimModel> Items { get => _items; set => SetProperty(ref _items, value); }
        public double ItemsHeight { get => _itemsHeight; set => SetProperty(ref _itemsHeight, value); }
        public bool ShowList { get => _showList; set => SetProperty(ref _showList, value); }
        public ObservableCollection<ClaimModel> PublicItems { get => _publicItems; set => SetProperty(ref _publicItems, value); }
        public double PublicItemsHeight { get => _publicItemsHeight; set => SetProperty(ref _publicItemsHeight, value); }
        public bool ShowPublicList { get => _showPublicList; set => SetProperty(ref _showPublicList, value); }
        public long Number { get => _number; set => SetProperty(ref _number, value); }
        public ClaimFormalityModel ItemsClaimFormalityModel { get => _itemsClaimFormalityModel; set => SetProperty(ref _itemsClaimFormalityModel, value); }
        public GridLength PublicContentRowHeight { get => _publicContentRowHeight; set => SetProperty(ref _publicContentRowHeight, value); }
        public GridLength UnitContentRowHeight { get => _unitContentRowHeight; set => SetProperty(ref _unitContentRowHeight, value); }

        public ClaimsViewModel(
            IRoutingService routingService,
            GetClaims getClaims,
            PostAddClaim postAddClaim) : base(false)
        {
            _routingService = routingService;
            _getClaims = getClaims;
            _postAddClaim = postAddClaim;

            UnitSelectionCommand = new Command(OnUnitSelectionClicked);
            GenerateClaimCommand = new Command(OnGenerateClaimClicked);
            GeneratePublicClaimCommand = new Command(OnGeneratePublicClaimClicked);
            // These two commands are typed so that the bound parameter arrives as a ClaimModel.
            RetryCommand = new Command<ClaimModel>(e => OnRetryClicked(e));
            TabSelectionCommand = new Command(OnTabSelection);
            PublicClaimDetailCommand = new Command<ClaimModel>(OnClaimDetailClicked);

            // Row heights are fixed fractions of the device height: for a height of 800, the unit
            // content gets 312 and the public content 384.
            UnitContentRowHeight = new GridLength(DeviceDisplayHeight * 0.39, GridUnitType.Absolute);
            PublicContentRowHeight = new GridLength(DeviceDisplayHeight * 0.48, GridUnitType.Absolute);

            ViewNameTelemetryInternal = "MIS_RECLAMOS";

            // This placeholder stays until OnAppearing finds a selected unit.
            SelectedUnitLabel = "Seleccionar Unidad/Alias";
        }

        private void OnTabSelection()
        {
            // Flips between the unit tab and the public tab; it has no busy guard, so it also runs
            // during a load.
            ShowPublic = !ShowPublic;
        }

        private async void OnClaimDetailClicked(ClaimModel obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_RECLAMO_DETALLE", string.Format("{0}", obj.Number));

            // Busy stays set until the modal push completes, so a double tap opens only one detail
            // page.
            await _routingService.PushModal(new PublicClaimDetailPage(obj));

            IsBusy = false;
        }

        /// <summary>
        /// Wraps the fetch in the busy guard. Any exception is reported to App Center Crashes and
        /// swallowed, and the finally block always releases the busy flag.
        /// </summary>
        public async Task GetClaims()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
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
            // With no selected unit, nothing is requested and both lists keep their current
            // contents.
            if (SelectedUnit != null)
            {
                OperationResult<ClaimContainerModel> response = await _getClaims.Invoke(CancellationTokenSource.Token, Convert.ToString(SelectedUnit.Numero));
                if (response != null && response.IsSuccess && response.Data != null)
                {
                    // Items is reset so that an empty unit list drops the old claims; PublicItems,
                    // by contrast, is replaced only when public claims come back.
                    Items = null;
                    if (response.Data.UnitClaims != null && response.Data.UnitClaims.Any())
                    {
                        Items = new ObservableCollection<ClaimModel>(response.Data.UnitClaims);
                        // Each row counts as 75, so 3 unit claims give a height of 225.
                        ItemsHeight = (response.Data.UnitClaims.Count * 75);
                    }

                    if (response.Data.PublicClaims != null && response.Data.PublicClaims.Any())
                    {
                        PublicItems = new ObservableCollection<ClaimModel>(response.Data.PublicClaims);
                        PublicItemsHeight = (response.Data.PublicClaims.Count * 75);
                    }
                }
            }
        }


        #region modal_de_seleccion_de_unidades
        private async void OnUnitSelectionClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_SELECCION_UNIDAD");

            UnitSelectionPopup customPopup = new UnitSelectionPopup(false);
            ScaleAnimation animation = new ScaleAnimation { PositionIn = MoveAnimationOptions.Right, PositionOut = MoveAnimationOptions.Left };

            customPopup.Animation = animation;
            customPopup.CloseWhenBackgroundIsClicked = false;

            // The busy flag is released once the popup is pushed, not when it closes.
            await PopupNavigation.Instance.PushAsync(customPopup);

            IsBusy = false;
        }
        #endregion

        #region generar_reclamo
        private async void OnGenerateClaimClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_GENERARNUEVO");

            // Navigation is by route name; busy clears after the navigation call completes.
            await _routingService.NavigateTo("generateclaim");

            IsBusy = false;
        }
        #endregion

        #region  generar_reclamo_via_publica
        private async void OnGeneratePublicClaimClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_RECLAMO_NUEVO_VIA_PUBLICA");

            await _routingService.NavigateTo("generatepublicclaim");

            IsBusy = false;
        }
        #endregion

        #region core_de_reintento
        /// <summary>
        /// Builds a formality model from the tapped claim, copying motive, description, urgency and
        /// number, and resubmits it. Without a logged-in user, it only toggles the busy flag.
        /// </summary>
        private async void OnRetryClicked(ClaimModel claimModel)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_REINTENTAR");

            if (App.ActualUser != null)
            {
                ItemsClaimFormalityModel = new ClaimFormalityModel
                {
                    Motive = claimModel.Motive,
                    Description = claimModel.Description,
                    UrgencyLevel = claimModel.UrgencyLevel,
                    Number = claimModel.Number
                };

                await RetryClaim(ItemsClaimFormalityModel);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Posts the claim for the user's current selected unit, so App.ActualUser.SelectedUnit
        /// must be set. A success is a result whose data is not new: the returned number is stored,
        /// the success message shown and the lists reloaded. Any other result shows the first
        /// error, else the first message, else the fixed fallback text. A null response shows
        /// nothing.
        /// </summary>
        public async Task RetryClaim(ClaimFormalityModel claimFormalityModel)
        {
            if (App.ActualUser != null)
            {
                OperationResult<ClaimResponseModel> response = await _postAddClaim.Invoke(CancellationTokenSource.Token, claimFormalityModel, App.ActualUser.SelectedUnit.Numero);
                if (response != null)
                {
                    if (response.IsSuccess && response.Data != null && !response.Data.IsNew)
                    {
                        claimFormalityModel.Number = response.Data.Number;

                        string message = claimFormalityModel.SuccesMessageResult;
                        await OpenResultPopup(message);

                        // Refresh the claims view
                        IsBusy = false;
                        // Busy is cleared just before this call because GetClaims returns
                        // immediately while IsBusy is true.
                        await GetClaims().ConfigureAwait(false);
                    }
                    else
                    {
                        string message = "Para realizar este reclamo, debe comunicarse al 0810 555 0100";
                        if (response.Errors != null && response.Errors.Any())
                        {
                            message = response.Errors.First().Message;
                        }
                        else if (response.Messages != null && response.Messages.Any())
                        {
                            message = response.Messages.First();
                        }

                        // The placeholder is filled in whichever text was chosen; for claim number
                        // 1234, [NUMERO_RECLAMO] becomes 1234.
                        message = message.Replace("[NUMERO_RECLAMO]", claimFormalityModel.Number.ToString());
                        await OpenResultPopup(message);
                    }
                }
            }

            // The flag is also released here when there is no user or no response, since
            // RetryClaim can be called directly.
            IsBusy = false;
        }

        private async Task OpenResultPopup(string message)
        {
            // The second argument is true only when the text contains the fallback contact number,
            // either from the default failure text or from a service message that repeats it.
            ResultPopup customPopup = new ResultPopup(message, message.Contains("0810 555 0100"));
            ScaleAnimation animation = new ScaleAnimation { PositionIn = MoveAnimationOptions.Right, PositionOut = MoveAnimationOptions.Left };

            customPopup.Animation = animation;
            customPopup.CloseWhenBackgroundIsClicked = false;

            // Back navigation on close is attached only for an empty message; every non-empty
            // result keeps the user on this screen.
            if (string.IsNullOrEmpty(message))
            {
                customPopup.OnCloseEvent += async (sender, e) => await _routingService.NavigateTo("..");
            }

            await PopupNavigation.Instance.PushAsync(customPopup);
        }
        #endregion

        /// <summary>
        /// Refreshes on every appearance: a new token source, then the unit from the current user,
        /// then list visibility, then a reload. The unit list shows only when the user has a
        /// selected unit; the public list shows for any logged-in user.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();
            if (App.ActualUser?.SelectedUnit != null)
            {
                SelectedUnit = App.ActualUser.SelectedUnit;
                SelectedUnitLabel = SelectedUnit.Descripcion;
                ShowList = true;
            }
            else
            {
                ShowList = false;
            }

            if (App.ActualUser != null)
            {
                ShowPublicList = true;
            }
            else
            {
                ShowPublicList = false;
            }

            // The reload starts without being awaited, so the page appears at once.
            GetClaims().ConfigureAwait(false);
        }
    }
}
