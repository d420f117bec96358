/*
 * View model for a form that collects credit-card details for the user's selected unit and submits
 * them through the AddCreditCard use case. OnAppearing creates a new cancellation source and loads
 * card networks, then phone types, into observable collections. The two select commands build
 * picker popups from those collections. On confirmation, each picker writes the chosen description
 * for display and the enum value into the shared CreditCard object, then revalidates the form. The
 * send command revalidates, calls the use case and shows a success or failure alert. IsBusy is the
 * shared guard that makes each command and loader return at once while another one is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Common;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Enums;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
using RennoVik.App.UseCases.MyUnits;

namespace RennoVik.App.UI.UnitPreferences.ViewModels
{
    public class CreditCardViewModel : BaseViewModel
    {
        #region Private members

        private AddCreditCard _addCreditCard;

        private GetPhoneTypes _getPhoneTypes;
        private GetCreditCardNetwork _getCreditCardNetwork;
        private readonly IRoutingService _routingService;
        private readonly IUserDialogs _userDialogs;
        /// <summary>
        /// Cached result of CheckValidForm. It is recomputed after each picker confirmation and at
        /// send time, but nothing in this class recomputes it on text edits.
        /// </summary>
        private bool _isValidForm;
        /// <summary>
        /// Single object that the bindings and pickers write into, and that is passed whole to the
        /// add use case.
        /// </summary>
        private CreditCard _creditCard;
        private ObservableCollection<PhoneType> _phoneTypes;
        private ObservableCollection<CreditCardNetwork> _creditCardNetwork;
        /// <summary>
        /// Descriptions of the chosen picker items, shown in the form. Null means nothing has been
        /// picked yet, which CheckValidForm treats as invalid.
        /// </summary>
        private string _phoneTypeSelected;
        private string _creditCardNetworkSelected;
        #endregion

        #region Public members

        #region Commands
        
        public Command SelectCommand { get; }

        public Command SendCommand { get; }

        public Command SelectCreditCardNetworkCommand { get; }

        /// <summary>
        /// The initial CreditCard reads App.ActualUser.SelectedUnit.Numero directly, so a user and
        /// a selected unit must exist before this view model is built. The null checks in the
        /// command handlers do not cover this step.
        /// </summary>
        public CreditCardViewModel(
            IRoutingService routingService, 
            IUserDialogs userDialogs,
            AddCreditCard addCreditCard,
            GetPhoneTypes getPhoneTypes,
            GetCreditCardNetwork getCreditCardNetwork)
        {
            SelectCommand = new Command(OnSelectClicked);
            SelectCreditCardNetworkCommand = new Command(OnSelectCreditCardNetworkClicked);
            SendCommand = new Command(OnSendClickedAsync);
            _getPhoneTypes = getPhoneTypes;
            _getCreditCardNetwork = getCreditCardNetwork;
            _addCreditCard = addCreditCard;
            _routingService = routingService;
            _userDialogs = userDialogs;
            CreditCard = new CreditCard
            {
                DocumentType = DocumentTypeEnum.DNI,
                Unit = App.ActualUser.SelectedUnit.Numero
            };
            ViewNameTelemetryInternal = "ASOCIAR_DEBITO_TARJETA";
            // OnAppearing replaces this source again, so each appearance uses a new token for its
            // use-case calls.
            CancellationTokenSource = new CancellationTokenSource();
        }

        #endregion

        #endregion

        #region Public properties

        public bool IsValidForm
        {
            get => _isValidForm;
            set => SetProperty(ref _isValidForm, value);
        }

        public CreditCard CreditCard
        {
            get => _creditCard;
            set => SetProperty(ref _creditCard, value);
        }

        public ObservableCollection<PhoneType> PhoneTypes
        {
            get => _phoneTypes;
            set => SetProperty(ref _phoneTypes, value);
        }

        public ObservableCollection<CreditCardNetwork> CreditCardNetwork
        {
            get => _creditCardNetwork;
            set => SetProperty(ref _creditCardNetwork, value);
        }

        public string PhoneTypeSelected
        {
            get => _phoneTypeSelected;
            set => SetProperty(ref _phoneTypeSelected, value);
        }

        public string CreditCardNetworkSelected
        {
            get => _creditCardNetworkSelected;
            set => SetProperty(ref _creditCardNetworkSelected, value);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns at once while busy. The popup is pushed only when a user with a selected unit
        /// exists. IsBusy is cleared once PushAsync returns, so confirming inside the popup is not
        /// blocked by the guard.
        /// </summary>
        private async void OnSelectClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenPickerPopup();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Same guard and flow as OnSelectClicked, but for the card-network picker.
        /// </summary>
        private async void OnSelectCreditCardNetworkClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenPickerPopupCreditCardNetwork();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Maps each loaded phone type to a GenericItem whose Id is the integer type id. If
        /// PhoneTypes is still null, the picker opens with an empty list instead of throwing.
        /// </summary>
        private async Task OpenPickerPopup()
        {
            string headerTitle = "Seleccione un tipo de teléfono.";
            var list = new List<GenericItem>();
            foreach (var phoneType in PhoneTypes ?? Enumerable.Empty<PhoneType>())
            {
                list.Add(new GenericItem
                    {
                        Id = (int)phoneType.TelefonoTipoId,
                        Description = phoneType.Descripcion
                    });
            }

            var pickerPopup = new PickerPopup(headerTitle, list);
            var scaleAnimation = new ScaleAnimation()
                {PositionIn = MoveAnimationOptions.Right, PositionOut = MoveAnimationOptions.Left};
            pickerPopup.Animation = scaleAnimation;
            pickerPopup.CloseWhenBackgroundIsClicked = false;
            // The confirmed item comes back only as a GenericItem, so SelectItem must find the
            // entry again in PhoneTypes by the same integer id.
            pickerPopup.OnConfirmEvent += (sender, e) => { SelectItem(e); };
            await PopupNavigation.Instance.PushAsync(pickerPopup, true);
        }

        /// <summary>
        /// Same construction as OnPickerPopup, built from CreditCardNetwork. Its ids are cast to
        /// int in the same way, so SelectItemCreditCardNetwork can match them back.
        /// </summary>
        private async Task OpenPickerPopupCreditCardNetwork()
        {
            string headerTitle = "Seleccione un tipo de tarjeta de crédito.";
            var list = new List<GenericItem>();
            foreach (var creditcard in CreditCardNetwork ?? Enumerable.Empty<CreditCardNetwork>())
            {
                list.Add(new GenericItem
                {
                    Id = (int)creditcard.CreditCardNetworkId,
                    Description = creditcard.Description
                });
            }

            var pickerPopup = new PickerPopup(headerTitle, list);
            var scaleAnimation = new ScaleAnimation() { PositionIn = MoveAnimationOptions.Right, PositionOut = MoveAnimationOptions.Left };
            pickerPopup.Animation = scaleAnimation;
            pickerPopup.CloseWhenBackgroundIsClicked = false;
            pickerPopup.OnConfirmEvent += (sender, e) => { SelectItemCreditCardNetwork(e); };
            await PopupNavigation.Instance.PushAsync(pickerPopup, true);
        }
        /// <summary>
        /// Finds the confirmed id in PhoneTypes. The description feeds the display and
        /// CheckValidForm. The id is cast straight to PhoneTypeEnum for the request, so the enum's
        /// numeric values are the type ids.
        /// </summary>
        private void SelectItem(GenericItem e)
        {
            var phoneType = PhoneTypes.FirstOrDefault(p => p.TelefonoTipoId == e.Id);
            PhoneTypeSelected = phoneType.Descripcion;
            CreditCard.PhoneType = (PhoneTypeEnum)phoneType.TelefonoTipoId;
            CheckValidForm();
        }

        /// <summary>
        /// Mirrors SelectItem for card networks. The network id is cast to CreditCardNetworkEnum,
        /// and the description fills CreditCardNetworkSelected.
        /// </summary>
        private void SelectItemCreditCardNetwork(GenericItem e)
        {
            var phoneType = CreditCardNetwork.FirstOrDefault(p => p.CreditCardNetworkId == e.Id);
            CreditCardNetworkSelected = phoneType.Description;
            CreditCard.CreditCardNetwork = (CreditCardNetworkEnum)phoneType.CreditCardNetworkId;
            CheckValidForm();
        }

        /// <summary>
        /// Validates again before sending, because text fields may have changed since the last
        /// picker confirmation. An invalid form never reaches the use case and gets its own alert.
        /// </summary>
        private async void OnSendClickedAsync()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            CheckValidForm();
            if (IsValidForm)
            {
                var result = await _addCreditCard.Invoke(CancellationTokenSource.Token, CreditCard);
                // Success needs a non-null result whose Data is true. A null result or false Data
                // both lead to the failure alert.
                if (result != null && result.Data)
                {
                    TelemetryHelper.Beat(this, "BTN_TARJETA_ENVIAR_EXITO", "");
                    var alertConfig = new AlertConfig
                    {
                        OkText = "Ok",
                        Message =  "Su solicitud de adhesión al débito automático ha sido enviada correctamente.",
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };
                    await _userDialogs.AlertAsync(alertConfig);
                    // Setting MainPage to a new AppShell replaces the current page hierarchy
                    // before routing to the absolute user-home route.
                    Xamarin.Forms.Application.Current.MainPage = new AppShell();
                    await _routingService.NavigateTo($"///main/userhome");
                }
                else
                {
                    TelemetryHelper.Beat(this, "BTN_TARJETA_ENVIAR_FRACASO", "");
                    var alertConfig = new AlertConfig
                    {
                        Title =  "Ha ocurrido un problema",
                        OkText = "Ok",
                        Message =  "No se pudo enviar su solicitud de adhesión. Intente de nuevo mas tarde",
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };
                    await _userDialogs.AlertAsync(alertConfig);
                }
            }
            else
            {
                TelemetryHelper.Beat(this, "BTN_TARJETA_ENVIAR_FRACASO", "");
                var alertConfig = new AlertConfig
                {
                    Title =  "Formulario inválido",
                    OkText = "Ok",
                    Message =  "Por favor, revise sus datos e intente de nuevo.",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alertConfig);
            }

            // Reached after any of the three alerts, so a failed or invalid send leaves the form
            // usable for another try.
            IsBusy = false;
        }

        /// <summary>
        /// Loads phone types only when a user with a selected unit exists. A failed call, null data
        /// or an empty list leaves the previous PhoneTypes untouched, so a bad response never
        /// clears an earlier load.
        /// </summary>
        public async Task GetPhoneTypes()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                var result = await _getPhoneTypes.Invoke(CancellationTokenSource.Token);
                if (result != null && result.IsSuccess && result.Data != null && result.Data.Any())
                {
                    PhoneTypes = new ObservableCollection<PhoneType>(result.Data);
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Same pattern as GetPhoneTypes, for card networks. It replaces CreditCardNetwork only on
        /// a successful, non-empty result.
        /// </summary>
        public async Task GetCreditCardNetwork()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                var result = await _getCreditCardNetwork.Invoke(CancellationTokenSource.Token);
                if (result != null && result.IsSuccess && result.Data != null && result.Data.Any())
                {
                    CreditCardNetwork = new ObservableCollection<CreditCardNetwork>(result.Data);
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Runs the two loads one after the other. Each clears IsBusy when it ends, so the second
        /// is not skipped by the busy guard. If a command already holds IsBusy when this starts,
        /// the first load simply returns without loading.
        /// </summary>
        public async Task GetGenericItems()
        {
            await GetCreditCardNetwork();
            await GetPhoneTypes();
        }

        /// <summary>
        /// Every condition must hold. For example, a 16-character card number, a 7-character
        /// document number, area code "11" and phone "12345" pass, given non-empty names and both
        /// pickers chosen. A 15-digit card number, a 6-character document or a 1-digit area code
        /// makes the form invalid. Only lengths are checked, not characters.
        /// </summary>
        public void CheckValidForm()
        {
            IsValidForm = CreditCard != null 
                          && !string.IsNullOrEmpty(CreditCard.CreditCardNumber) && CreditCard.CreditCardNumber.Length == 16
                          && !string.IsNullOrEmpty(CreditCard.Name) 
                          && !string.IsNullOrEmpty(CreditCard.Surname) 
                          && !string.IsNullOrEmpty(CreditCard.DocumentNumber) && CreditCard.DocumentNumber.Length >= 7
                          && CreditCardNetworkSelected != null
                          && PhoneTypeSelected != null
                          && !string.IsNullOrEmpty(CreditCard.AreaCode) && CreditCard.AreaCode.Length >= 2
                          && !string.IsNullOrEmpty(CreditCard.PhoneNumber) && CreditCard.PhoneNumber.Length >= 5;
                        
        }

        #endregion

        /// <summary>
        /// The load is started without being awaited, so the page shows before the lists arrive.
        /// While a load runs, the select commands are ignored by the busy guard.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();
            GetGenericItems().ConfigureAwait(false);
        }
    }
}
