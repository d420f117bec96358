/*
 * Backs a popup where the user searches their units page by page and picks one. OnAppearing
 * creates a new cancellation source and runs a first search. Search starts again from page 1 and
 * fills SearchResultItems, and the threshold command appends the following pages while
 * ItemTreshold is 1. Every handler checks the shared IsBusy flag first, so a command that fires
 * while another is running is dropped, not queued. Picking a unit broadcasts it through
 * MessagingCenter, can also store it on the current user, and closes the popup.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.Core.Entities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class UnitSelectionViewModel : BaseViewModel
    {
        private GetMyUnits _getMyUnits;
        private UpdateActualUser _updateActualUser;
        private ObservableCollection<Unit> _searchResultItems;
        /// <summary>
        /// Number of rows requested in every GetMyUnits call, on the first page and on each later
        /// page.
        /// </summary>
        private const short _pageSize = 10;
        private string _emptyText;
        private string _palabrasABuscar;
        private bool _haveSearchResultItems;
        /// <summary>
        /// Set to 1 while more pages remain and to -1 once the last page is loaded.
        /// </summary>
        private int _itemTreshold;
        private int _currentPage;

        public Command ClosePopupCommand { get; }
        public Command SearchCommand { get; }
        public Command ItemTresholdReachedCommand { get; }
        public Command UpdateSelectedUnitCommand { get; }
        /// <summary>
        /// When true, a picked unit is also stored on App.ActualUser and the two extra messages are
        /// sent.
        /// </summary>
        public bool UpdateActualUnit { get; set; }

        public UnitSelectionViewModel(GetMyUnits getMyUnits,
                                            UpdateActualUser updateActualUser)
        {
            _getMyUnits = getMyUnits;
            _updateActualUser = updateActualUser;

            ClosePopupCommand = new Command(OnClosePopupCommandClicked);
            SearchCommand = new Command(OnSearch);
            ItemTresholdReachedCommand = new Command(OnItemTresholdReached);
            // Typed command, so the command parameter arrives as the tapped Unit.
            UpdateSelectedUnitCommand = new Command<Unit>(OnUpdateSelectedUnit);

            SearchResultItems = new ObservableCollection<Unit>();

            CurrentPage = 1;
            ItemTreshold = 0;
            EmptyText = string.Empty;

            ViewNameTelemetryInternal = "SELECCIONAR_UNIDAD";
        }

        public ObservableCollection<Unit> SearchResultItems
        {
            get { return _searchResultItems; }
            set
            {
                SetProperty(ref _searchResultItems, value);
            }
        }

        public string EmptyText
        {
            get { return _emptyText; }
            set { SetProperty(ref _emptyText, value); }
        }

        public string PalabrasABuscar
        {
            get { return _palabrasABuscar; }
            set { SetProperty(ref _palabrasABuscar, value); }
        }

        public bool HaveSearchResultItems
        {
            get { return _haveSearchResultItems; }
            set { SetProperty(ref _haveSearchResultItems, value); }
        }
        public int ItemTreshold
        {
            get { return _itemTreshold; }
            set { SetProperty(ref _itemTreshold, value); }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set { SetProperty(ref _currentPage, value); }
        }

        private async void OnClosePopupCommandClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_SELECCION_CANCELAR", "");

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }

        private async void OnSearch()
        {
            // Lets the Command call the Task-returning Search, which is also run from OnAppearing.
            await Search();
        }

        private async Task Search()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Resetting the page and clearing the list first makes a new query replace the old
                // results instead of extending them.
                this.CurrentPage = 1;
                EmptyText = string.Empty;
                SearchResultItems.Clear();

                var result = await _getMyUnits.Invoke(CancellationTokenSource.Token, PalabrasABuscar, this.CurrentPage, _pageSize);

                if (result.IsSuccess)
                {
                    ObservableCollection<Unit> observableCollection = new ObservableCollection<Unit>(result.Rows);

                    foreach (var item in observableCollection)
                    {
                        SearchResultItems.Add(item);
                    }

                    // Example: with TotalPages 3 the threshold becomes 1 so later pages can load.
                    // With TotalPages 1 it becomes -1.
                    if (result.TotalPages > 1)
                        ItemTreshold = 1;
                    else
                        ItemTreshold = -1;

                    // Runs only when the call succeeded with no rows. A failed result leaves both
                    // the list and EmptyText empty.
                    if (!SearchResultItems.Any())
                    {
                        EmptyText = $"No se encontraron resultados para '{PalabrasABuscar}'. \n Prueba con una palabra clave diferente";
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported to App Center and swallowed, and finally still clears
                // IsBusy.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnItemTresholdReached(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The pre-increment advances CurrentPage before the request, so the first load
                // after Search asks for page 2.
                var result = await _getMyUnits.Invoke(CancellationTokenSource.Token, PalabrasABuscar, ++this.CurrentPage, _pageSize);

                if (result.IsSuccess)
                {
                    ObservableCollection<Unit> observableCollection = new ObservableCollection<Unit>(result.Rows);

                    foreach (var item in observableCollection)
                    {
                        SearchResultItems.Add(item);
                    }

                    // Trace with TotalPages 3: the first trigger loads page 2, which is not 3, so
                    // loading continues. The next trigger loads page 3, which matches, so the
                    // threshold drops to -1 and the page goes back to 1.
                    if (this.CurrentPage == result.TotalPages)
                    {
                        ItemTreshold = -1;
                        this.CurrentPage = 1;
                    }
                }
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

        private async void OnUpdateSelectedUnit(Unit unit)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The unit's UnidadId is sent with the telemetry beat, so a unit parameter is required
            // here.
            TelemetryHelper.Beat(this, "BTN_SELECCION_UNIDAD", $"{unit.UnidadId}");

            if (UpdateActualUnit)
            {
                // Sets the selection on the shared user object, passes that object to
                // UpdateActualUser, and then notifies listeners.
                App.ActualUser.SelectedUnit = unit;
                _updateActualUser.Invoke(App.ActualUser);

                MessagingCenter.Send(new GenericMessage(), "UpdateSelectedUnit");
                MessagingCenter.Send(new GenericMessage(), "ReloadHeaderInvoice");
            }

            // Sent in both cases, with the picked unit as the message argument.
            MessagingCenter.Send(new GenericMessage(), "UpdateFilterUnit", unit);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }

        internal void OnAppearing()
        {
            // A new source for each appearance, which Search and the paging command pass to
            // GetMyUnits.
            CancellationTokenSource = new CancellationTokenSource();

            // Search is not awaited, so OnAppearing returns at once. Search catches its own
            // exceptions.
            Search()
                .ConfigureAwait(false);
        }
    }
}
