/*
 * Empties the shopping cart through the cart repository. When the result reports success, it sets
 * the user's NotificationItems to 0, saves the user as ActualUser and broadcasts 0 under
 * "UpdateNotificationCountShoppingCart". The repository result is returned either way;
 * cancellation returns null and other exceptions go to HandleLogError.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.ShoppingCart.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Common;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.ShoppingCart
{
    public class RemoveAllShoppingCart
    {
        #region Attributes

        private IShoppingCartRepository _shoppingCartRepository = null;
        private ICustomLogger _customLogger = null;
        private IAccountRepository _accountRepository = null;
        #endregion

        #region Constructors

        public RemoveAllShoppingCart(IShoppingCartRepository shoppingCartRepository, ICustomLogger customLogger, IAccountRepository accountRepository)
        {
            _shoppingCartRepository = shoppingCartRepository;
            _customLogger = customLogger;
            _accountRepository = accountRepository;            
        }

        #endregion

        #region Actions

        public async Task<OperationResult<bool>> Invoke(CancellationToken ct, User user)
        {

            try
            {
                var response = await _shoppingCartRepository.RemoveAllShoppingCartAsync(ct);
                // Only IsSuccess is checked; the bool Data is not read, so a result with IsSuccess
                // true and Data false still clears the badge.
                if (response != null && response.IsSuccess)
                {
                    // The user argument is required: a null user throws here, and the general
                    // catch routes the exception to the logger.
                    user.NotificationItems = 0;
                    _accountRepository.ActualUser = user;

                    MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountShoppingCart", 0);
                }
                return response;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return await _customLogger.HandleLogError<OperationResult<bool>>(ex);
            }            
        }

        #endregion

    }
}
