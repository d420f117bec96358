/*
 * Collects the data for a bank-account automatic debit request for the selected unit and submits
 * it. OnAppearing loads the phone types into PhoneTypes, and the select command turns them into a
 * picker popup whose confirm event fills PhoneTypeSelected and BankAccount.PhoneType.
 * CheckValidForm recomputes IsValidForm from BankAccount and the chosen phone type, and the page
 * calls it on every text change. Sending re-runs that check, calls AddBankAccount, shows a result
 * alert and, on success, resets the app to a new shell at the user home. The async entry points
 * share the IsBusy guard and the current CancellationTokenSource.
 */
#region using

using Acr.UserDialogs;
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Common;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Enums;
using BRILATIA.Framework.Libreria.Comun;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

#endregion using


namespace RennoVik.App.UI.UnitPreferences.ViewModels
{
    public class BankAccountViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Use case that supplies the phone type list offered in the picker.
        /// </summary>
        GetPhoneTypes _getPhoneTypes;
        IRoutingService _routingService;
        IUserDialogs _userDialogs;
        /// <summary>
        /// Use case that submits the filled BankAccount; the Data of its result is read as a
        /// success flag.
        /// </summary>
        AddBankAccount _addBankAccount;
        #endregion Fields

        #region Constructors

        public BankAccountViewModel(GetPhoneTypes getPhoneTypes, IRoutingService routingService,
            IUserDialogs userDialogs,
            AddBankAccount addBankAccount)
        {
            _getPhoneTypes = getPhoneTypes;
            _routingService = routingService;
            _userDialogs = userDialogs;
            _addBankAccount = addBankAccount;

            SelectCommand = new Command(OnSelectClicked);
            SendCommand = new Command(OnSendClickedAsync);
            
            // The account starts with DNI as document type and the unit number of the current
            // user, so App.ActualUser and its SelectedUnit must already be set when this view
            // model is built.
            BankAccount = new BankAccount()
            {
                DocumentType = DocumentTypeEnum.DNI,
                Unit = App.ActualUser.SelectedUnit.Numero
            };

            ViewNameTelemetryInternal = "ASOCIAR_DEBITO_BANCO";

            // Gives the commands a usable token before OnAppearing replaces it with a fresh one.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
        }

        #endregion Constructors

        #region Commands

        public Command SelectCommand { get; }
        public Command SendCommand { get; }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Set by CheckValidForm from the current BankAccount fields and phone type choice.
        /// </summary>
        bool _isValidForm;
        public bool IsValidForm
        {
            get { return _isValidForm; }
            set { SetProperty(ref _isValidForm, value); }
        }

        BankAccount _bankAccount;
        public BankAccount BankAccount
        {
            get { return _bankAccount; }
            set { SetProperty(ref _bankAccount, value); }
        }

        ObservableCollection<RennoVik.Core.Entities.PhoneType> _phoneTypes;
        public ObservableCollection<RennoVik.Core.Entities.PhoneType> PhoneTypes
        {
            get { return _phoneTypes; }
            set { SetProperty(ref _phoneTypes, value); }
        }

        /// <summary>
        /// Description of the chosen phone type; it stays null until the user confirms a choice in
        /// the picker, which keeps the form invalid.
        /// </summary>
        string _phoneTypeSelected;
        public string PhoneTypeSelected
        {
            get { return _phoneTypeSelected; }
            set { SetProperty(ref _phoneTypeSelected, value); }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// When click on select button.
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSelectClicked(object obj)
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;
            // The picker opens only when a user with a selected unit is present.
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                await OpenPickerPopup();
            }

            this.IsBusy = false;
        }

        private async Task OpenPickerPopup()
        {
            string title = "Seleccione un tipo de teléfono.";

            var items = new List<GenericItem>();

            // If the list is not loaded (GetPhoneTypes failed, returned nothing or has not
            // finished), no popup is shown.
            if (this.PhoneTypes == null)
                return;

            foreach (var item in this.PhoneTypes)
            {
                // Ids are cast to int so that SelectItem can match the confirmed item back to its
                // phone type by TelefonoTipoId.
                items.Add(new GenericItem()
                {
                    Id = (int)item.TelefonoTipoId,
                    Description = item.Descripcion
                });
            }

            var popup = new PickerPopup(title, items);

            //Create Animation ScaleAnimation
            var scaleAnimation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };

            popup.Animation = scaleAnimation;
            // The user has to confirm in the popup; tapping outside it does not close it.
            popup.CloseWhenBackgroundIsClicked = false;
            // The chosen item reaches the view model only through this event.
            popup.OnConfirmEvent += (sender, e) =>
            {
                this.SelectItem(e);
            };

            await PopupNavigation.Instance.PushAsync(popup);
        }

        private void SelectItem(GenericItem e)
        {
            var phone = this.PhoneTypes
                .FirstOrDefault(p => p.TelefonoTipoId == e.Id);

            this.PhoneTypeSelected = phone.Descripcion;

            // The enum value comes from the numeric id, e.g. a TelefonoTipoId of 2 becomes the
            // PhoneTypeEnum member whose value is 2.
            this.BankAccount.PhoneType = (PhoneTypeEnum)(int)phone.TelefonoTipoId;

            // Picking a phone type can complete the form, so validity is recomputed here as well
            // as on text changes.
            this.CheckValidForm();
        }

        /// <summary>
        /// When click on send button.
        /// </summary>
        private async void OnSendClickedAsync()
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;

            // Recomputed before sending so the decision uses the current fields even if no text
            // change fired after the last edit.
            this.CheckValidForm();

            if (this.IsValidForm)
            {
                var callResult = await _addBankAccount.Invoke(CancellationTokenSource.Token,
                    this.BankAccount);

                // Data is a bool flag; a null result or false leads to the failure alert and the
                // form stays open for another try.
                if (callResult != null && callResult.Data)
                {
                    TelemetryHelper.Beat(this, "BTN_BANCO_ENVIAR_EXITO", "");

                    var alertConfig = new AlertConfig()
                    {
                        OkText = "Cerrar",
                        Message = "Su solicitud de adhesión al débito automático ha sido enviada correctamente.",
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };

                    await _userDialogs.AlertAsync(alertConfig);

                    // Replacing MainPage with a new AppShell drops the debit screens from
                    // navigation before the absolute route "///main/userhome" is opened.
                    Xamarin.Forms.Application.Current.MainPage = new AppShell();

                    await _routingService.NavigateTo("///main/userhome");
                }
                else
                {
                    TelemetryHelper.Beat(this, "BTN_BANCO_ENVIAR_FRACASO", "");

                    var alertConfig = new AlertConfig()
                    {
                        Title = "Ha ocurrido un problema",
                        OkText = "Cerrar",
                        Message = "No se pudo enviar su solicitud de adhesión. Intente de nuevo mas tarde",
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };

                    await _userDialogs.AlertAsync(alertConfig);
                }
            }
            else
            {
                // With an invalid form no request is sent; only this alert is shown.
                TelemetryHelper.Beat(this, "BTN_BANCO_ENVIAR_ERROR", "");

                var alertConfig = new AlertConfig()
                {
                    Title = "Formulario inválido",
                    OkText = "Cerrar",
                    Message = "Por favor, revise sus datos e intente de nuevo.",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };

                await _userDialogs.AlertAsync(alertConfig);
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Get PhoneTypes list.
        /// </summary>
        /// <returns></returns>
        public async Task GetPhoneTypes()
        {
            if (this.IsBusy)
                return;

            this.IsBusy = true;

            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
            {
                var callResult = await _getPhoneTypes.Invoke(
                    CancellationTokenSource.Token);

                // PhoneTypes is replaced only on a successful, non-empty result; otherwise it
                // keeps its previous value, which is null on the first load.
                if (callResult != null && callResult.IsSuccess && callResult.Data != null && callResult.Data.Any())
                {
                    PhoneTypes = new ObservableCollection<PhoneType>(callResult.Data);
                }
            }

            this.IsBusy = false;
        }

        public void CheckValidForm()
        {
            // Every text field must be non-empty, DocumentNumber needs at least 7 characters,
            // AreaCode at least 2 and PhoneNumber at least 5, and a phone type must be chosen.
            // E.g. document "1234567", area code "11" and phone "12345" with the other fields
            // filled pass; a six-character document fails.
            this.IsValidForm = BankAccount != null &&
                !string.IsNullOrEmpty(this.BankAccount.BankName) &&
                !string.IsNullOrEmpty(this.BankAccount.Name) &&
                !string.IsNullOrEmpty(this.BankAccount.Surname) &&
                !string.IsNullOrEmpty(this.BankAccount.CBU) &&
                !string.IsNullOrEmpty(this.BankAccount.DocumentNumber) && this.BankAccount.DocumentNumber.Length >= 7 &&
                this.PhoneTypeSelected != null &&
                !string.IsNullOrEmpty(this.BankAccount.AreaCode) && this.BankAccount.AreaCode.Length >= 2 &&
                !string.IsNullOrEmpty(this.BankAccount.PhoneNumber) && this.BankAccount.PhoneNumber.Length >= 5;
        }

        #endregion Methods
        internal void OnAppearing()
        {
            // A fresh token source for each appearance, because the page cancels the current one
            // when it disappears; GetPhoneTypes is started without being awaited.
            this.CancellationTokenSource = new System.Threading.CancellationTokenSource();
            GetPhoneTypes()
                .ConfigureAwait(false);
        }
    }
}
