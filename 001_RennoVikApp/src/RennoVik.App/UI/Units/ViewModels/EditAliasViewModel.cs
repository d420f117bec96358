/*
 * Edits the alias of one unit, identified by the "unitNumber" navigation query value. On appearing
 * it loads the unit through GetUnit into the bindable Unit; the accept command posts that Unit
 * through PostUpdateAlias and shows a result popup. On success, closing the popup navigates back.
 * If the edited unit is the user's selected unit, the selection is replaced, the user record
 * updated and two MessagingCenter messages sent before the popup appears. IsBusy keeps loading and
 * saving from overlapping.
 */
using RennoVik.App.Domain.Account;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Units.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Social;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.ViewModels
{
    /// <summary>
    /// Shell navigation copies the "unitNumber" query parameter into UnitNumber as a string; it is
    /// converted to a number only when the unit is loaded.
    /// </summary>
    [QueryProperty(nameof(UnitNumber), "unitNumber")]
    public class EditAliasViewModel : BaseViewModel
    {
        #region Dependencies

        private readonly IRoutingService _routingService;
        private readonly GetUnit _getUnit;
        private readonly PostUpdateAlias _postUpdateAlias;
        private readonly UpdateActualUser _updateActualUser;
        #endregion

        #region Commands

        public Command AcceptCommand { get; }
        #endregion

        #region Constructors

        public EditAliasViewModel(
            IRoutingService routingService,
            GetUnit getUnit,
            PostUpdateAlias postUpdateAlias,
            UpdateActualUser updateActualUser)
        {
            // Unit starts as an empty object, so bindings and OnAcceptClicked, which reads
            // Unit.Alias, have an instance before loading finishes or if it fails.
            Unit = new Unit();
            _routingService = routingService;
            _getUnit = getUnit;
            _postUpdateAlias = postUpdateAlias;
            _updateActualUser = updateActualUser;

            AcceptCommand = new Command(OnAcceptClicked);
        }

        #endregion

        #region Bindable Props

        public string UnitNumber
        {
            get => _unitNumber;
            set => SetProperty(ref _unitNumber, value);
        }

        public Unit Unit
        {
            get => _unit;
            set => SetProperty(ref _unit, value);
        }
        #endregion

        #region Private Props

        private string _unitNumber;
        private Unit _unit;
        #endregion

        #region Public Methods
        /// <summary>
        /// Any exception from loading, including a non-numeric UnitNumber, is reported to App
        /// Center and swallowed. The finally block releases IsBusy in every case.
        /// </summary>
        private async Task GetUnitId()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                await GetUnitFromService();
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetUnitFromService()
        {
            if (App.ActualUser != null)
            {
                // Convert.ToInt64 returns 0 for a null UnitNumber and throws FormatException for
                // text such as "12a", which GetUnitId catches.
                var operation = await _getUnit.Invoke(
                    CancellationTokenSource.Token,
                    Convert.ToInt64(UnitNumber));

                // On failure Unit keeps its previous value, which is the empty object on first
                // load.
                if (operation != null && operation.IsSuccess && operation.Data != null)
                    Unit = operation.Data;
            }
        }

        /// <summary>
        /// Posts the whole Unit object with whatever alias it holds; a null result shows no popup.
        /// On failure the popup shows the first error's message, or else the first plain message.
        /// </summary>
        public async void OnAcceptClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TelemetryHelper.Beat(this, "BTN_ALIAS_ACEPTAR", Unit.Alias ?? "");

            var operation = await _postUpdateAlias.Invoke(CancellationTokenSource.Token, Unit);

            if (operation != null)
            {
                if (operation.IsSuccess && operation.Data != null)
                {
                    await OpenResultPopup();
                }
                else
                {
                    string errorMessage = string.Empty;

                    if (operation.Errors != null && operation.Errors.Any())
                        errorMessage = operation.Errors.First().Message;
                    else if (operation.Messages != null && operation.Messages.Any())
                        errorMessage = operation.Messages.First();

                    await OpenResultPopup(errorMessage);
                }
            }

            IsBusy = false;
        }

        private async Task OpenResultPopup(string errorMessage = null)
        {
            RennoVik.App.UI.Base.Views.ResultPopup popup = new RennoVik.App.UI.Base.Views.ResultPopup(
                !string.IsNullOrEmpty(errorMessage) ? errorMessage : "Su alias ha sido actualizado correctamente.",
                false);
            popup.Animation = new ScaleAnimation()
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = false;


            // Navigating back to the previous page happens only after a success popup is closed.
            if (string.IsNullOrEmpty(errorMessage))
                popup.OnCloseEvent += async (sender, e) =>
                {
                    await _routingService.NavigateTo("..");
                };

            // Matches by UnidadId, so the stored selection is swapped for the updated object only
            // when the edited unit is the selected one. This and both messages run before the
            // popup is pushed.
            if (string.IsNullOrEmpty(errorMessage) && App.ActualUser.SelectedUnit != null && App.ActualUser.SelectedUnit.UnidadId == Unit.UnidadId)
            {
                App.ActualUser.SelectedUnit = Unit;
                _updateActualUser.Invoke(App.ActualUser);

                var message = new Domain.Common.GenericMessage();
                MessagingCenter.Send(message, "UpdateSelectedUnit");

                MessagingCenter.Send(new Domain.Common.GenericMessage(), "UpdateFilterUnit", Unit);
            }

            await PopupNavigation.Instance.PushAsync(popup);
        }

        #endregion

        #region Lifecycle

        internal void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
            // Each appearance gets a new CancellationTokenSource for the use-case calls and starts
            // loading without awaiting it.
            _ = GetUnitId().ConfigureAwait(false);
        }
        #endregion
    }
}
