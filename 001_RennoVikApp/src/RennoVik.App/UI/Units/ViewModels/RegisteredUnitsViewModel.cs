/*
 * Backs the registered-units list. It searches the user's units by PalabrasABuscar in pages of ten
 * and appends more pages as the list nears its end. Search restarts from page 1 with a cleared
 * list, and OnItemTresholdReached fetches and appends the next page. ItemTreshold is 1 while more
 * pages remain and -1 once none do. Alias and associate navigate to other routes; unlink shows a
 * confirm popup whose confirmation posts the disassociation and reruns the search. IsBusy guards
 * every handler against overlap.
 */
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.Core.Entities;
using RennoVik.App.Framework.Helpers;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using System.Collections.ObjectModel;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class RegisteredUnitsViewModel : BaseViewModel
    {
        /// <summary>
        /// Row height used for ItemsHeight; for example, 10 units give 840.
        /// </summary>
        private const int ROW_HEIGHT = 84;
        private IRoutingService _routingService;
        private GetMyUnits _getMyUnits;
        private UpdateActualUser _updateActualUser;
        private PostDisassociateUnit _postDisassociateUnit;
        private GridLength _contentRowHeight;
        private ObservableCollection<Unit> _searchResultItems;
        /// <summary>
        /// Rows requested per page from GetMyUnits.
        /// </summary>
        const short _pageSize = 10;
        private string _emptyText;
        private string _palabrasABuscar;
        private bool _haveSearchResultItems;
        /// <summary>
        /// Set to 1 while more pages remain and to -1 once the last page is loaded or only one page
        /// exists.
        /// </summary>
        private int _itemTreshold;
        private int _currentPage;
        private int _itemsHeight;

        public Command SearchCommand { get; }
        public Command ItemTresholdReachedCommand { get; }
        public Command AliasCommand { get; }
        public Command UnlinkCommand { get; }
        public Command AssociateCommand { get; }

        public RegisteredUnitsViewModel(GetMyUnits getMyUnits,
            IRoutingService routingService,
            PostDisassociateUnit postDisassociateUnit)
        {
            _getMyUnits = getMyUnits;
            _postDisassociateUnit = postDisassociateUnit;

            SearchCommand = new Command(OnSearch);
            ItemTresholdReachedCommand = new Command(OnItemTresholdReached);
            AssociateCommand = new Command(OnAssociateClicked);
            AliasCommand = new Command<Unit>((e) => OnAliasClicked(e));
            UnlinkCommand = new Command<Unit>((e) => OnUnlinkClicked(e));
            _routingService = routingService;

            SearchResultItems = new ObservableCollection<Unit>();
            CurrentPage = 1;
            ItemTreshold = 0;
            EmptyText = string.Empty;
            ShowPhone = true;
            ViewNameTelemetryInternal = "UNIDADES_REGISTRADAS";
            // Fixed content height at 58% of DeviceDisplayHeight.
            ContentRowHeight = new GridLength(DeviceDisplayHeight * 0.58, GridUnitType.Absolute);
        }

        #region Properties

        public GridLength ContentRowHeight
        {
            get
            {
                return _contentRowHeight;
            }
            set
            {
                SetProperty(ref _contentRowHeight, value);
            }
        }

        public ObservableCollection<Unit> SearchResultItems
        {
            get
            {
                return _searchResultItems;
            }
            set
            {
                SetProperty(ref _searchResultItems, value);
            }
        }

        public string EmptyText
        {
            get
            {
                return _emptyText;
            }
            set
            {
                SetProperty(ref _emptyText, value);
            }
        }

        public string PalabrasABuscar
        {
            get
            {
                return _palabrasABuscar;
            }
            set
            {
                SetProperty(ref _palabrasABuscar, value);
            }
        }

        public bool HaveSearchResultItems
        {
            get
            {
                return _haveSearchResultItems;
            }
            set
            {
                SetProperty(ref _haveSearchResultItems, value);
            }
        }

        public int ItemTreshold
        {
            get
            {
                return _itemTreshold;
            }
            set
            {
                SetProperty(ref _itemTreshold, value);
            }
        }

        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                SetProperty(ref _currentPage, value);
            }
        }

        public int ItemsHeight
        {
            get
            {
                return _itemsHeight;
            }
            set
            {
                SetProperty(ref _itemsHeight, value);
            }
        }

        #endregion

        #region Event Handler

        private async void OnSearch()
        {
            await Search();
        }

        private async Task Search()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // Page, empty text and items are reset before the request, so a new search never
                // mixes with earlier pages.
                CurrentPage = 1;
                EmptyText = string.Empty;
                SearchResultItems.Clear();

                PagedResult<Unit> operationResult = await _getMyUnits.Invoke(CancellationTokenSource.Token, PalabrasABuscar, CurrentPage, _pageSize);
                // On failure the list stays cleared and EmptyText stays empty, so no "no results"
                // text is shown.
                if (operationResult.IsSuccess)
                {
                    ObservableCollection<Unit> units = new ObservableCollection<Unit>(operationResult.Rows);
                    foreach (Unit unit in units)
                    {
                        SearchResultItems.Add(unit);
                    }

                    // A result with TotalPages 3 sets 1 so that more pages can load; a single page
                    // sets -1.
                    if (operationResult.TotalPages > 1)
                    {
                        ItemTreshold = 1;
                    }
                    else
                    {
                        ItemTreshold = -1;
                    }

                    if (!SearchResultItems.Any())
                    {
                        // Shown only when a successful search returns no rows, and it echoes the
                        // search words.
                        EmptyText = $"No se encontraron resultados para '{PalabrasABuscar}'. \n Prueba con una palabra clave diferente";
                    }

                    ItemsHeight = SearchResultItems.Count() * ROW_HEIGHT;
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported to App Center. Rows already added stay, and the finally
                // block clears IsBusy.
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnItemTresholdReached(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // The page number is advanced before the request, so a new search must reset it to
                // 1.
                CurrentPage++;

                PagedResult<Unit> operationResult = await _getMyUnits.Invoke(
                    CancellationTokenSource.Token,
                    PalabrasABuscar,
                    CurrentPage,
                    _pageSize
                );

                if (operationResult.IsSuccess)
                {
                    ObservableCollection<Unit> units = new ObservableCollection<Unit>(operationResult.Rows);
                    foreach (Unit unit in units)
                    {
                        SearchResultItems.Add(unit);
                    }

                    ItemsHeight = SearchResultItems.Count() * ROW_HEIGHT;

                    // With TotalPages 3, the search loads page 1 and the next two threshold hits
                    // load pages 2 and 3. Page 3 equals the total, so the threshold becomes -1 and
                    // CurrentPage returns to 1.
                    if (CurrentPage == operationResult.TotalPages)
                    {
                        ItemTreshold = -1;
                        CurrentPage = 1;
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnAssociateClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_AGREGAR_UNIDAD");

            await _routingService.NavigateTo("associateunit");

            IsBusy = false;
        }

        private async void OnAliasClicked(Unit unit)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_ALIAS", $"{unit.UnidadId}");

            // The unit number is passed to the edit-alias route as a query parameter.
            await _routingService.NavigateTo($"editalias?unitNumber={unit.Numero}");

            IsBusy = false;
        }

        private async void OnUnlinkClicked(Unit unit)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            TelemetryHelper.Beat(this, "BTN_DESVINCULAR", $"{unit.Numero}");

            if (App.ActualUser != null)
            {
                // Only opens the popup. The actual disassociation happens later, from the popup's
                // confirm event.
                await OpenConfirmPopup(unit.Numero);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Runs only once OnUnlinkClicked has released IsBusy. It does not set the flag itself, but
        /// the awaited Search does, and this method clears it at the end.
        /// </summary>
        public async Task PostDisassociateUnit(long unit)
        {
            if (IsBusy)
            {
                return;
            }

            TelemetryHelper.Beat(this, "BTN_DESVINCULAR_CONFIRMAR", $"{unit}");

            if (App.ActualUser != null)
            {
                OperationResult<RespuestaGenerica> operationResult = await _postDisassociateUnit.Invoke(CancellationTokenSource.Token, unit);
                // A successful disassociation reruns the search from page 1 with the current
                // search words, so the removed unit drops out of the list.
                if (operationResult != null && operationResult.IsSuccess && operationResult.Data != null)
                {
                    await Search().ConfigureAwait(false);
                }
            }
            IsBusy = false;
        }

        private async Task OpenConfirmPopup(long unit)
        {
            var page = new ConfirmPopup("Al presionar el botón \"CONFIRMAR\", va a DESVINCULAR la unidad seleccionada.");
            page.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };
            page.CloseWhenBackgroundIsClicked = false;
            // The confirm handler starts PostDisassociateUnit without awaiting it, passing the
            // unit number captured when the popup was built.
            page.OnConfirmEvent += (sender, e) =>
            {
                PostDisassociateUnit(unit);
            };

            await PopupNavigation.Instance.PushAsync(page, true);
        }

        #endregion

        /// <summary>
        /// Each appearance creates a new cancellation source and starts a search with the current
        /// words. The search is not awaited.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new CancellationTokenSource();

            Search().ConfigureAwait(false);
        }
    }
}
