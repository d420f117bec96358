/*
 * Backs the units menu screen. OnAppearing shows the selected unit's description and the menu, or
 * a prompt text with the menu hidden when no unit is selected. Its commands open the unit
 * selection popup, navigate to one tab of the unit page by route, or go to the registered units
 * page; each first records a telemetry beat and is guarded by IsBusy.
 */
using Xamarin.Forms;

using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using RennoVik.App.UI.Units.Views;
using RennoVik.App.Framework.Helpers;
using RennoVik.Core.Entities.Enums;
using System.Threading;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class MyUnitsViewModel : BaseViewModel
    {
        private readonly IRoutingService _routingService;

        #region Commands

        public Command UnitSelectionCommand { get; }
        public Command GoToUnitTabPageCommand { get; }
        public Command GoToUnitPageCommand { get; }

        #endregion

        public MyUnitsViewModel(IRoutingService routingService)
        {
            _routingService = routingService;

            UnitSelectionCommand = new Command(OnUnitSelectionCommandClicked);
            GoToUnitTabPageCommand = new Command<string>((e) => OnGoToUnitTabPageCommandClicked(e));
            GoToUnitPageCommand = new Command(OnGoToUnitPageCommandClicked);

            ShowPhone = true;
            ViewNameTelemetryInternal = "MIS_UNIDADES";
        }

        #region Properties

        private string _selectedUnit;
        public string SelectedUnit
        {
            get => _selectedUnit;
            set => SetProperty(ref _selectedUnit, value);
        }

        private bool _showMenu;
        public bool ShowMenu
        {
            get => _showMenu;
            set => SetProperty(ref _showMenu, value);
        }

        #endregion

        #region Command Events

        private async void OnUnitSelectionCommandClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_UNIDADES_ASOCIADAS", "");
            // The popup is built with true. The await ends once it is pushed, so IsBusy clears
            // while the popup is still open.
            var popup = new UnitSelectionPopup(true);
            var animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.Animation = animation;
            popup.CloseWhenBackgroundIsClicked = false;
            await PopupNavigation.Instance.PushAsync(popup);

            IsBusy = false;
        }

        private async void OnGoToUnitTabPageCommandClicked(string tab)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The tab string from the binding is both the key into ConstantsEnum.Pages.UnitTabs
            // for the telemetry names and the route parameter; e.g. tab "x" navigates to
            // "unittab?tabroute=x".
            TelemetryHelper.Beat(this, $"BTN_MIS_UNIDADES_{ConstantsEnum.Pages.UnitTabs[tab]}", "");
            TelemetryHelper.PageBeat(ConstantsEnum.Pages.UnitTabs[tab]);
            await _routingService.NavigateTo($"unittab?tabroute={tab}");

            IsBusy = false;
        }

        private async void OnGoToUnitPageCommandClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_ASOCIAR_DESV_UNIDAD", "");
            await _routingService.NavigateTo("registeredunits");

            IsBusy = false;
        }

        #endregion

        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();

            // Requires App.ActualUser to be non-null; only SelectedUnit is checked, and without it
            // the menu stays hidden behind the prompt text.
            if (App.ActualUser.SelectedUnit != null)
            {
                SelectedUnit = App.ActualUser.SelectedUnit.Descripcion;
                ShowMenu = true;
            }
            else
            {
                SelectedUnit = "Seleccionar Unidad/Alias";
                ShowMenu = false;
            }
        }
    }
}
