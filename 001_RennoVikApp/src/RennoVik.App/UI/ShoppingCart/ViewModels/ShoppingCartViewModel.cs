/*
 * View model for the shopping cart screen. It loads the current user's cart through use cases into
 * Items and display state (totals, labels, list height, visibility flags), removes one item or all
 * of them, and starts payment by posting the loaded TransactionId and navigating to the gateway
 * URL returned. Every operation is guarded by the shared IsBusy flag and uses the token of the
 * CancellationTokenSource that OnAppearing recreates. Removing everything takes two steps: the
 * command opens a confirmation popup whose confirm event only sends a ConfirmRemoveAll message,
 * and the public RemoveAllShoppingCart performs the deletion and reloads.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.App.Services.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using RennoVik.App.Domain.Configuration.Interfaces;
using System.Threading.Tasks;
using RennoVik.Core.Entities;
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.ShoppingCart;
using Acr.UserDialogs;
using System.Resources;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.UseCases.Account;
using RennoVik.App.Domain.ShoppingCart;
using Microsoft.AppCenter.Crashes;

namespace RennoVik.App.UI.ShoppingCart.ViewModels
{
    public class ShoppingCartViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        private ICurrentConfiguration _currentConfiguration;
        private GetShoppingCart _getShoppingCart;
        private RemoveShoppingCart _removeShoppingCart;
        private RemoveAllShoppingCart _removeAllShoppingCart;
        private IUserDialogs _userDialogs;
        private PostPayout _postPayout;
        private UpdateActualUser _updateActualUser;

        public ShoppingCartViewModel(GetShoppingCart getShoppingCart,
            RemoveShoppingCart removeShoppingCart,
            RemoveAllShoppingCart removeAllShoppingCart,
            IRoutingService routingService,
            PostPayout postPayout,
            ICurrentConfiguration currentConfiguration,
            IUserDialogs userDialogs,
            UpdateActualUser updateActualUser)
        {
            _routingService = routingService;
            _currentConfiguration = currentConfiguration;
            _getShoppingCart = getShoppingCart;
            _removeShoppingCart = removeShoppingCart;
            _removeAllShoppingCart = removeAllShoppingCart;
            _userDialogs = userDialogs;
            _postPayout = postPayout;
            _updateActualUser = updateActualUser;
            // The lambda drops the Task returned by OnRemoveShoppingCartClicked, so the command
            // starts the removal and does not wait for it.
            RemoveShoppingCartCommand = new Command<ShopCartItem>(e => OnRemoveShoppingCartClicked(e));
            RemoveAllShoppingCartCommand = new Command(OnRemoveAllShoppingCartClicked);
            PayoutCommand = new Command(OnPayoutClicked);
            ShowPhone = true;
            ViewNameTelemetryInternal = "CARRITO";
            // Created here as well as in OnAppearing so any call made before the first appearance
            // still has a token.
            CancellationTokenSource = new CancellationTokenSource();
            Items = new ObservableCollection<ShopCartItem>();
        }
        public CollectionView CollectionViewItems { get; set; }

        public ObservableCollection<ShopCartItem> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        private ObservableCollection<ShopCartItem> _items;

        public string TotalFormatted
        {
            get { return _totalFormatted; }
            set { SetProperty(ref _totalFormatted, value); }
        }

        private string _totalFormatted;

        
        public int TransactionId
        {
            get { return _transactionId; }
            set { SetProperty(ref _transactionId, value); }
        }

        private int _transactionId;

        public bool ShowRemoveAll
        {
            get { return _showRemoveAll; }
            set { SetProperty(ref _showRemoveAll, value); }
        }

        private bool _showRemoveAll;

        public bool ShowClean
        {
            get { return _showClean; }
            set { SetProperty(ref _showClean, value); }
        }

        private bool _showClean;

        public string ShowTextClean
        {
            get { return _showTextClean; }
            set { SetProperty(ref _showTextClean, value); }
        }

        private string _showTextClean;

        public double ItemsShoppingHeight
        {
            get { return _itemsShoppingHeight; }
            set { SetProperty(ref _itemsShoppingHeight, value); }
        }

        private double _itemsShoppingHeight;

        public Command RemoveShoppingCartCommand { get; }
        public Command PayoutCommand { get; }
        public Command RemoveAllShoppingCartCommand { get; }

        /// <summary>
        /// Wraps the load with the busy guard; any exception is reported to App Center Crashes
        /// instead of propagating, and finally clears IsBusy even after a failure.
        /// </summary>
        private async Task GetShoppingCart()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                await GetShoppingCartFromService();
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

        private async Task GetShoppingCartFromService()
        {
            // Items is emptied before the request, so if the call throws the list stays empty
            // rather than stale.
            Items.Clear();
            var r = await _getShoppingCart.Invoke(CancellationTokenSource.Token, App.ActualUser);
            // Count is a nullable int here, and comparisons with null are false: a null response
            // gives both flags false, one item gives ShowRemoveAll false and ShowClean true, and
            // three items give both true.
            ShowRemoveAll =  r?.Data?.Count > 1 ;
            ShowClean = r?.Data?.Count > 0 ;
            // Missing data and zero items are handled alike: Items is replaced and the empty-cart
            // label shown; otherwise the label reads TOTAL.
            if ((r?.Data?.Count ?? 0) == 0)
            {
                ShowTextClean = "TU CARRITO ESTÁ VACÍO";
                Items = new ObservableCollection<ShopCartItem>();
            }
            else
            {
                ShowTextClean = "TOTAL";
            }
            // The flags above use Data even when IsSuccess is false, but items, total, height and
            // transaction id are updated only for a successful response with data.
            if (r != null)
            {
                if (r.IsSuccess && r.Data != null)
                {
                    foreach (var its in r.Data.Items)
                    {
                        Items.Add(its);
                    }
                    TotalFormatted = r.Data.TotalFormatted;
                    // Each row is given 75 units of height; four items give 300.
                    ItemsShoppingHeight = r.Data.Count * 75;
                    // Stored for OnPayoutClicked, which posts it; until a successful load it keeps
                    // its int default of 0.
                    TransactionId = r.Data.TransactionId;
                }
            }
        }

        private async Task OnRemoveShoppingCartClicked(ShopCartItem item)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // A null invoice number is logged as an empty string.
            TelemetryHelper.Beat(this, $"BTN_ELIMINAR_ITEM", item.InvoiceNumber ?? "");
            if (App.ActualUser != null)
            {
                // The item is removed by its InvoiceFormatted value; success needs the outer
                // result, its data and the data's own IsSuccess.
                var a = await _removeShoppingCart.Invoke(CancellationTokenSource.Token, item.InvoiceFormatted, App.ActualUser);
                if (a != null && a.IsSuccess && a.Data != null && a.Data.IsSuccess)
                {
                    // Reloads through GetShoppingCartFromService rather than GetShoppingCart,
                    // whose IsBusy guard would return at once because IsBusy is already true here.
                    await GetShoppingCartFromService();
                }
                else
                {
                    // Any failed removal shows the empty-cart state without touching Items.
                    ShowRemoveAll = false;
                    ShowClean = false;                        
                    ShowTextClean = "TU CARRITO ESTÁ VACÍO";
                }
            }
            IsBusy = false;
        }
        
        private async void OnRemoveAllShoppingCartClicked(object  obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            TelemetryHelper.Beat(this, $"BTN_ELIMINAR_TODOS", "");
            if (App.ActualUser != null)
            {
                // Only the popup's push is awaited, not the user's choice, so IsBusy is cleared
                // once the popup is shown and RemoveAllShoppingCart can pass its guard after
                // confirmation.
                await OpenConfirmPopup();
            }
            IsBusy = false;
        }        
        
        private async void OnPayoutClicked()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            TelemetryHelper.Beat(this, $"BTN_IR_A_PASARARELA_PAGO", "");
            if (App.ActualUser != null)
            {
                // Posts the TransactionId kept from the last successful load.
                var r = await _postPayout.Invoke(CancellationTokenSource.Token, TransactionId);
                if (r != null && r.IsSuccess)
                {
                    // On success the cart is emptied locally, the cart badge gets a count of 0
                    // through the message, and the user's NotificationItems is zeroed and stored,
                    // before leaving for the gateway.
                    Items = new ObservableCollection<ShopCartItem>();
                    MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountShoppingCart", 0);
                    App.ActualUser.NotificationItems = 0;
                    _updateActualUser.Invoke(App.ActualUser);

                    ShowRemoveAll = false;
                    ShowClean = false;
                    ShowTextClean = "TU CARRITO ESTÁ VACÍO";
                    TotalFormatted = "";

                    // The returned URL is appended as is to the relative payout route's urlwebview
                    // query, which PayoutViewModel receives as UrlWebView.
                    await _routingService.NavigateTo("/payout?urlwebview=" + r.Data.Url);
                }
            }
            IsBusy = false;
        }

        public async Task RemoveAllShoppingCart()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            TelemetryHelper.Beat(this, $"BTN_ELIMINAR_TODOS_CONFIRMAR", "");
            if (App.ActualUser != null)
            {
                // Runs only once the confirmation message leads here; success reloads the cart
                // through GetShoppingCartFromService, which skips the busy guard already held.
                var r = await _removeAllShoppingCart.Invoke(CancellationTokenSource.Token, App.ActualUser);

                if (r != null && r.IsSuccess)
                {
                    await GetShoppingCartFromService();
                }
            }
            IsBusy = false;
        }

        private async Task OpenConfirmPopup()
        {
            ConfirmPopup tmpPopup = new ConfirmPopup($"Al presionar el botón \"CONFIRMAR\", va a eliminar todos los items del carrito.");
            var animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };

            tmpPopup.Animation = animation;
            // A background tap does not close the popup, so it ends only through the popup's own
            // controls.
            tmpPopup.CloseWhenBackgroundIsClicked = false;
            // The confirm handler only sends the ConfirmRemoveAll message; the deletion happens
            // wherever that message is handled.
            tmpPopup.OnConfirmEvent += (sender, e) => ConfirmRemoveAll();
            await PopupNavigation.Instance.PushAsync(tmpPopup);
        }

        private void ConfirmRemoveAll()
        {
            MessagingCenter.Send(new GenericMessage(), "ConfirmRemoveAll");
        }

        internal void OnAppearing()
        {
            // A cancelled source stays cancelled, so each appearance gets a fresh one before
            // loading.
            CancellationTokenSource = new CancellationTokenSource();
            // The load is not awaited: OnAppearing returns at once while loading continues, and
            // its errors are handled inside GetShoppingCart.
            GetShoppingCart().ConfigureAwait(false);
        }
    }
}
