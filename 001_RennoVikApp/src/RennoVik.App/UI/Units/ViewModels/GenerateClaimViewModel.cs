/*
 * Loads the claim types the selected unit can raise, groups them for a list, and turns a tap on
 * one into a confirmed claim request. OnAppearing starts the load through GetClaimsAvailable,
 * which fills Items and ItemsHeight. ClaimCommand leads to OnClaimClicked and a confirmation
 * popup; confirming calls PostAddClaim, which posts the claim, shows the outcome in a result popup
 * and reloads the list. Every entry point checks and sets the shared IsBusy flag, and all service
 * calls read the CancellationTokenSource that OnAppearing replaces.
 */
using RennoVik.Api.Internal.Entities.Enums;
using RennoVik.App.Domain.Claims;
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UseCases.Claim;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class GenerateClaimViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        private readonly GetClaimsAvailable _getClaimsAvailable;
        private readonly PostAddClaim _postAddClaim;
        private readonly GetClaims _getClaims;
        private ObservableCollection<ClaimFormalityGroupModel> _items;
        private double _itemsHeight;
        private long _number;

        public Command ClaimCommand { get; }

        public GenerateClaimViewModel(IRoutingService routingService, GetClaimsAvailable getClaimsAvailable, PostAddClaim postAddClaim, GetClaims getClaims)
        {
            _routingService = routingService;
            this._getClaimsAvailable = getClaimsAvailable;
            this._postAddClaim = postAddClaim;
            this._getClaims = getClaims;
            // The command is typed to ClaimFormalityModel, so the view must pass the tapped item
            // as the command parameter.
            ClaimCommand = new Command<ClaimFormalityModel>((e) =>
            {
                OnClaimClicked(e);
            });

            ShowPhone = true;
        }

        public ObservableCollection<ClaimFormalityGroupModel> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        public double ItemsHeight
        {
            get { return _itemsHeight; }
            set { SetProperty(ref _itemsHeight, value); }
        }

        public long Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }

        /// <summary>
        /// Wraps the load in the IsBusy guard and reports any exception to App Center instead of
        /// letting it escape, so a failed load leaves Items as it was.
        /// </summary>
        private async Task GetClaimsAvailable()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                await GetClaimsAvailableFromService();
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

        private async Task GetClaimsAvailableFromService()
        {
            var result = await _getClaimsAvailable.Invoke(CancellationTokenSource.Token);
            // A null, failed or empty result leaves Items and ItemsHeight unchanged.
            if (result != null && result.IsSuccess && result.Data != null && result.Data.Any())
            {
                // Makes one group per ClaimType, and the group header takes Type and descriptions
                // from the group's first claim. A differing Type or description on a later claim
                // in the same group is therefore not shown in the header.
                var groups = result.Data.GroupBy(i => i.ClaimType);
                var groupItems = new List<ClaimFormalityGroupModel>();
                foreach (var group in groups)
                {
                    var details = group.ToList();
                    var model = new ClaimFormalityGroupModel
                    {
                        Type = details.First().Type,
                        ClaimTypeDescription = details.First().ClaimTypeDescription,
                        ClaimType = details.First().ClaimType,
                        Items = new ObservableCollection<ClaimFormalityModel>(details)
                    };
                    groupItems.Add(model);
                }
                Items = new ObservableCollection<ClaimFormalityGroupModel>(groupItems);
                // The height counts claims, not groups, at 75 units each: five claims in two
                // groups give 375.
                ItemsHeight = result.Data.Count * 75;
            }
        }

        /// <summary>
        /// Nothing happens without a current user. IsBusy blocks repeated taps while the
        /// confirmation popup is being pushed.
        /// </summary>
        private async void OnClaimClicked(ClaimFormalityModel claimFormalityModel)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            if(App.ActualUser != null)
            {
                await OpenConfirmPopup(claimFormalityModel);
            }

            // IsBusy is cleared after the push returns. PostAddClaim checks it again and does
            // nothing if it is still set.
            IsBusy = false;
        }

        private async Task OpenConfirmPopup(ClaimFormalityModel claimFormalityModel)
        {
            var popup = new ConfirmPopup("Al presionar el botón \"CONFIRMAR\", va a generar un RECLAMO.", null, null, false);
            var animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };
            popup.Animation = animation;
            // A click on the background does not close the popup.
            popup.CloseWhenBackgroundIsClicked = false; ;
            // The claim is posted only from the confirm event, never from the tap itself.
            popup.OnConfirmEvent += (sender, e) =>
            {
                PostAddClaim(claimFormalityModel);
            };
            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// Posts the claim for the selected unit's number and routes the outcome. A new claim shows
        /// its success text and reloads the list; any other reply shows an error text.
        /// </summary>
        public async Task PostAddClaim(ClaimFormalityModel claimFormalityModel)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            if(App.ActualUser != null)
            {
                var result = await _postAddClaim.Invoke(CancellationTokenSource.Token, claimFormalityModel, App.ActualUser.SelectedUnit.Numero);
                if (result != null)
                {
                    // Success also requires IsNew, so a successful reply for an existing claim
                    // takes the failure branch.
                    if (result.IsSuccess && result.Data != null && result.Data.IsNew)
                    {
                        // The returned number is stored on the model before its success message is
                        // read.
                        claimFormalityModel.Number = result.Data.Number;
                        var message = claimFormalityModel.SuccesMessageResult;
                        await OpenResultPopup(message);
                        // IsBusy must be cleared here because GetClaimsAvailable returns at once
                        // while it is set, which would skip the reload.
                        IsBusy = false;
                        await GetClaimsAvailable().ConfigureAwait(false);
                        TelemetryHelper.Beat(this, "BTN_GENERAR_CONFIRMAR_EXITO", $"{result.Data.Unit}");
                    }
                    else
                    {
                        TelemetryHelper.Beat(this, "BTN_GENERAR_CONFIRMAR_FRACASO", $"{result.Data?.Unit}");
                        // Fallback text, replaced by the first error message if there is one, or
                        // else by the first plain message.
                        var message = $" Para realizar este reclamo, debe comunicarse al 0810 555 0100";
                        if (result.Errors != null && result.Errors.Any())
                        {
                            message = result.Errors.First().Message;
                        }
                        else if (result.Messages != null && result.Messages.Any())
                        {
                            message = result.Messages.First();
                        }

                        // The [NUMERO_RECLAMO] placeholder is filled with the number of an
                        // existing unit claim. The group whose Type matches the tapped claim
                        // supplies its motives, and the first unit claim with one of those motives
                        // wins. If the lookup fails or nothing matches, the placeholder stays in
                        // the text.
                        if (message.Contains("[NUMERO_RECLAMO]"))
                        {
                            var resultClaims = await _getClaims.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
                            if (resultClaims != null && resultClaims.IsSuccess && resultClaims.Data != null && resultClaims.Data.UnitClaims != null && resultClaims.Data.UnitClaims.Any())
                            {
                                var motives = Items.FirstOrDefault(i => i.Type == claimFormalityModel.Type).Items;
                                var closeClaim = resultClaims.Data.UnitClaims.FirstOrDefault(c => motives.Any(m => m.Motive == c.Motive));
                                if (closeClaim != null)
                                {
                                    message = message.Replace("[NUMERO_RECLAMO]", closeClaim.Number.ToString());
                                }

                            }
                        }
                        await OpenResultPopup(message);
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// The second ResultPopup argument is true only when the text contains the contact number
        /// used by the fallback message.
        /// </summary>
        private async Task OpenResultPopup(string message)
        {
            var popup = new ResultPopup(message, message.Contains("0810 555 0100"));
            var animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Right,
                PositionOut = MoveAnimationOptions.Left
            };
            popup.Animation = animation;
            popup.CloseWhenBackgroundIsClicked = false;
            // Only an empty message makes closing the popup navigate back with the ".." route.
            if (string.IsNullOrEmpty(message))
            {
                popup.OnCloseEvent += async (sender, e) =>
                {
                    await _routingService.NavigateTo("..");
                };
            }


            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// A fresh CancellationTokenSource is made on each appearance because every service call
        /// reads its Token. The load is started without being awaited.
        /// </summary>
        internal void OnAppearing()
        {
            this.CancellationTokenSource = new System.Threading.CancellationTokenSource();
            GetClaimsAvailable().ConfigureAwait(false);
        }
    }
}
