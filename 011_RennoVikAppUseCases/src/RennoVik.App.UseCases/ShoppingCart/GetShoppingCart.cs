/*
 * Loads the shopping cart and keeps the cart badge in step with it. Whenever a cart comes back
 * with data, its Count is stored on the user as NotificationItems, the user is saved as the
 * account repository's ActualUser, and the count is broadcast under
 * "UpdateNotificationCountShoppingCart". Cancellation returns null; other exceptions go to
 * HandleLogError unless the caller asked to ignore them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.ShoppingCart.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.ShoppingCart;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.ShoppingCart
{
    public class GetShoppingCart
    {
        #region Attributes 

        private IShoppingCartRepository _shoppingCartRepository;
        private ICustomLogger _customLogger;
        private IAccountRepository _accountRepository;
        #endregion

        #region Constructors

        public GetShoppingCart(IShoppingCartRepository shoppingCartRepository, ICustomLogger customLogger, IAccountRepository accountRepository)
        {
            _shoppingCartRepository = shoppingCartRepository;
            _customLogger = customLogger;
            _accountRepository = accountRepository;
        }

        #endregion

        #region Actions

        /// <summary>
        /// updateAuthClient is passed to the repository untouched; ignoreMessageError only chooses
        /// between the logger's result and null on failure.
        /// </summary>
        public async Task<OperationResult<ShoppingCartModel>> Invoke(CancellationToken ct, User user, bool ignoreMessageError = false, bool updateAuthClient = false)
        {

            try
            {
                var response = await _shoppingCartRepository.GetShoppingCartAsync(ct, updateAuthClient);
                // Only the response and its Data are checked, not IsSuccess, so a response
                // carrying data updates the badge even if it reports failure.
                if(response != null && response.Data != null)
                {
                    // Without a user argument, the cached ActualUser is updated instead; if that
                    // is also null, the next line throws into the general catch.
                    if(user == null)
                        user = _accountRepository.ActualUser;


                    user.NotificationItems = response.Data.Count;
                    _accountRepository.ActualUser = user;

                    
                    MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountShoppingCart", response.Data.Count);
                }
                return response;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return !ignoreMessageError ? await _customLogger.HandleLogError<OperationResult<ShoppingCartModel>>(ex) : null;
            }            
        }

        #endregion

    }
}
