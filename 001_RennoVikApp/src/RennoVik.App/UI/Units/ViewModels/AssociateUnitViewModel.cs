/*
 * Drives a three-step wizard that links a unit to one of its owners and submits the link. The Next
 * and Previous commands move a page counter, and UpdateActualStep makes one step visible. Reaching
 * step 2 fetches candidate owners for the typed unit; a failed fetch shows an error popup and
 * steps back. Picking an owner through UpdateOwnerSelection stores it in UnitModel and recomputes
 * the validity flags, and Confirm posts UnitModel only when step 3 is valid. Confirm and the owner
 * fetch share IsBusy, so neither starts while the other runs, and both pass the token from the
 * source that OnAppearing renews.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class AssociateUnitViewModel : BaseViewModel
    {
        #region Atributos
        // Use Cases
        private GetRandomOwners _getRandomOwners;
        private PostAssociateUnit _postAssociateUnit;

        // Services
        private IRoutingService _routingService;
        #endregion
        #region propiedades
        //Páginas
        private int _actualPage;
        /// <summary>
        /// There is one Show flag per step for visibility; the IsValid flags are written only by
        /// CheckValidSteps.
        /// </summary>
        private bool _showStep1;
        private bool _isValidStep1;
        private bool _showStep2;
        private bool _isValidStep2;
        private bool _showStep3;
        private bool _isValidStep3;
        //Modelos de datos
        private UnitAssociation _unitModel;
        /// <summary>
        /// Candidate owners for the entered unit, each wrapped as a checkable row; a successful
        /// fetch replaces the whole collection.
        /// </summary>
        private ObservableCollection<CheckeableItem> _randomOwners;
        #endregion

        #region Comandos
        public Command NextCommand { get; }
        public Command PreviusCommand { get; }
        public Command ConfirmCommand { get; }
        #endregion

        #region Propiedades Notificables
        public bool ShowStep1 { get => _showStep1; set => SetProperty(ref _showStep1, value); }
        public bool IsValidStep1 { get => _isValidStep1; set => SetProperty(ref _isValidStep1, value); }
        public bool ShowStep2 { get => _showStep2; set => SetProperty(ref _showStep2, value); }
        public bool IsValidStep2 { get => _isValidStep2; set => SetProperty(ref _isValidStep2, value); }
        public bool ShowStep3 { get => _showStep3; set => SetProperty(ref _showStep3, value); }
        public bool IsValidStep3 { get => _isValidStep3; set => SetProperty(ref _isValidStep3, value); }
        public UnitAssociation UnitModel { get => _unitModel; set => SetProperty(ref _unitModel, value); }
        public ObservableCollection<CheckeableItem> RandomOwners { get => _randomOwners; set => SetProperty(ref _randomOwners, value); }
        #endregion

        #region Constructor
        public AssociateUnitViewModel(
            GetRandomOwners getRandomOwners,
            PostAssociateUnit postAssociateUnit,
            IRoutingService routingService)
        {
            NextCommand = new Command(OnNextClicked);
            PreviusCommand = new Command(OnPreviousClicked);
            ConfirmCommand = new Command(OnConfirmClicked);

            _getRandomOwners = getRandomOwners;
            _postAssociateUnit = postAssociateUnit;
            _routingService = routingService;

            // UnitModel starts empty, so CheckValidSteps reports every step as invalid until a
            // unit and an owner are filled in.
            UnitModel = new UnitAssociation();
            RandomOwners = new ObservableCollection<CheckeableItem>();

            ShowStep1 = true;
            ShowPhone = true;

            // The counter starts at 1 to match ShowStep1 set above.
            _actualPage = 1;

            ViewNameTelemetryInternal = "ASOCIAR_NUEVA_UNIDAD";
        }
        #endregion

        #region Metodos de navegación
        private void OnNextClicked(object obj)
        {
            // The counter has no bounds here; UpdateActualStep shows step 1 for any value outside
            // 1 to 3, e.g. 4 after Next on step 3 or 0 after Previous on step 1.
            _actualPage++;
            UpdateActualStep();
            TelemetryHelper.Beat(this, "BTN_SIGUIENTE");
            // Owners load only when moving forward into step 2; returning from step 3 goes through
            // OnPreviousClicked and keeps the current list.
            if (_actualPage == 2)
            {
                // The fetch is started without being awaited, so the click returns and step 2 is
                // already visible while owners load.
                GetRandomOwners().ConfigureAwait(false);
            }
        }
        private void OnPreviousClicked(object obj)
        {
            TelemetryHelper.Beat(this, "BTN_ATRAS");
            _actualPage--;
            UpdateActualStep();
        }

        private void UpdateActualStep()
        {
            // All three flags are cleared first so that only one step remains visible after the
            // switch.
            ShowStep1 = false; ShowStep2 = false; ShowStep3 = false;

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
                    // Raising a change for UnitModel lets step 3 bindings re-read it, since Owner
                    // was assigned inside the object without reassigning the property.
                    OnPropertyChanged(nameof(UnitModel));
                    break;
                default:
                    ShowStep1 = true;
                    break;
            }
        }
        #endregion

        #region PeticionConfirmar
        private async void OnConfirmClicked(object obj)
        {
            // Repeated taps while a post is in flight are ignored.
            if (IsBusy)
                return;

            IsBusy = true;

            // When step 3 is not valid, nothing is posted and the busy flag is simply released.
            if (IsValidStep3)
            {

                OperationResult<RespuestaGenerica> response = await _postAssociateUnit.Invoke(CancellationTokenSource.Token, UnitModel);
                // Success needs four things: a result, IsSuccess, data present, and the data's own
                // Exito flag. Anything else takes the error branch.
                if (response != null && response.IsSuccess && response.Data != null && response.Data.Exito)
                {
                    TelemetryHelper.Beat(this, "BTN_CONFIRMAR_EXITO", UnitModel.Unit ?? "");
                    await OpenResultPopup("Su unidad \"" + UnitModel.Description + "\", a nombre de " + UnitModel.Owner + " se ha registrado exitosamente.");
                }
                else
                {
                    TelemetryHelper.Beat(this, "BTN_CONFIRMAR_FRACASO", UnitModel.Unit ?? "");
                    // The error text is the first error, else the first message, else the data's
                    // Mensaje; if none exists, the popup opens with an empty string.
                    string message = string.Empty;
                    if (response?.Errors != null && response.Errors.Any())
                    {
                        message = response.Errors.First().Message;
                    }
                    else if (response?.Messages != null && response.Messages.Any())
                    {
                        message = response.Messages.First();
                    }
                    else if (!string.IsNullOrEmpty(response?.Data?.Mensaje))
                    {
                        message = response.Data.Mensaje;
                    }

                    // Passing true keeps the user on this page, because only the success popup
                    // gets the navigate-back handler.
                    await OpenResultPopup(message, true);
                }

            }

            IsBusy = false;
        }
        #endregion

        #region getrandomowners
        public async Task GetRandomOwners()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // The list is cleared before the unit check, so an empty unit leaves an empty list on
            // step 2 with no popup.
            RandomOwners.Clear();

            if (UnitModel != null && !string.IsNullOrEmpty(UnitModel.Unit))
            {
                OperationResult<System.Collections.Generic.List<string>> response = await _getRandomOwners.Invoke(CancellationTokenSource.Token, UnitModel.Unit);
                if (response != null && response.IsSuccess && response.Data != null && response.Data.Any())
                {
                    // A new collection replaces the cleared one, so bindings see a single property
                    // change; every row starts with the unchecked image.
                    RandomOwners = new ObservableCollection<CheckeableItem>(response.Data.Select(o => new CheckeableItem { Description = o, CheckboxImage = "icon_checkbox.png" }).ToList());
                }
                else
                {
                    await OpenResultPopup("La unidad ingresada es inválida", true);
                    // Stepping back takes the counter from 2 to 1 so the unit can be corrected.
                    OnPreviousClicked(null);
                }
            }

            IsBusy = false;
        }
        #endregion

        #region ModalDePopup
        /// <summary>
        /// For a success popup, the close event navigates one level up with "..", leaving the
        /// wizard; error popups just close.
        /// </summary>
        private async Task OpenResultPopup(string message, bool hasError = false)
        {
            ResultPopup customPopup = new ResultPopup(message);
            ScaleAnimation animation = new ScaleAnimation { PositionIn = MoveAnimationOptions.Right, PositionOut = MoveAnimationOptions.Left };

            customPopup.Animation = animation;
            customPopup.CloseWhenBackgroundIsClicked = false;

            if (!hasError)
            {
                customPopup.OnCloseEvent += async (sender, e) => await _routingService.NavigateTo("..");
            }

            await PopupNavigation.Instance.PushAsync(customPopup);
        }
        #endregion

        /// <summary>
        /// Keeps a single choice: the new row is checked and becomes UnitModel.Owner, and the
        /// previous row is unchecked. Rows are located with IndexOf in the current RandomOwners, so
        /// items not in the list are ignored. Only the current selection triggers CheckValidSteps.
        /// </summary>
        public void UpdateOwnerSelection(CheckeableItem currentSelection, CheckeableItem previusSelection)
        {
            if (currentSelection != null)
            {
                int index = RandomOwners.IndexOf(currentSelection);
                if (index >= 0)
                {
                    RandomOwners[index].IsSelected = true;
                    UpdateCheckboxImage(RandomOwners[index]);
                    RandomOwners[index].NotifyPropertyChanged(nameof(CheckeableItem.CheckboxImage));
                    UnitModel.Owner = currentSelection.Description;

                    CheckValidSteps();
                }
            }

            if (previusSelection != null)
            {
                int index = RandomOwners.IndexOf(previusSelection);
                if (index >= 0)
                {
                    RandomOwners[index].IsSelected = false;
                    UpdateCheckboxImage(RandomOwners[index]);
                    RandomOwners[index].NotifyPropertyChanged(nameof(CheckeableItem.CheckboxImage));
                }
            }
        }
        private void UpdateCheckboxImage(CheckeableItem item)
        {
            item.CheckboxImage = item.IsSelected ? "icon_checkbox_checked.png" : "icon_checkbox.png";
        }

        /// <summary>
        /// Each step is valid only if the one before it is. Example: unit "X" with no owner makes
        /// step 1 valid and steps 2 and 3 invalid; choosing an owner makes all three valid. Step 3
        /// adds no condition of its own.
        /// </summary>
        public void CheckValidSteps()
        {
            IsValidStep1 = UnitModel != null && !string.IsNullOrEmpty(UnitModel.Unit);
            IsValidStep2 = IsValidStep1 && !string.IsNullOrEmpty(UnitModel.Owner);
            IsValidStep3 = IsValidStep2;
        }

        /// <summary>
        /// Each appearance gets a fresh token source for the use-case calls.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
        }
    }
}
