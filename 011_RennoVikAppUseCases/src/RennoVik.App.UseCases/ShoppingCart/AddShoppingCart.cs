/*
 * Adds a unit and invoice to the shopping cart through the cart repository and returns the
 * repository's response. When both the outer result and its inner ShopCartResponse report success,
 * the cart count is stored on the user as NotificationItems, the user is saved as ActualUser, and
 * the count is broadcast under "UpdateNotificationCountShoppingCart". Cancellation returns null;
 * other exceptions go to HandleLogError.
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
using RennoVik.Core.Entities;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.ShoppingCart
{
    public class AddShoppingCart
    {
        #region Attributes

        private IShoppingCartRepository _shoppingCartRepository = null;
        private ICustomLogger _customLogger = null;
        private IAccountRepository _accountRepository = null;
        #endregion

        #region Constructors

        public AddShoppingCart(IShoppingCartRepository shoppingCartRepository, ICustomLogger customLogger, IAccountRepository accountRepository)
        {
            _shoppingCartRepository = shoppingCartRepository;
            _customLogger = customLogger;
            _accountRepository = accountRepository;            
        }

        #endregion

        #region Actions

        public async Task<OperationResult<ShopCartResponse>> Invoke(CancellationToken ct, long unit, string invoice, User user)
        {

            try
            {
                var response = await _shoppingCartRepository.AddShoppingCartAsync(ct, unit, invoice);
                // Success is checked at two levels, the OperationResult and the ShopCartResponse
                // in Data. If either is false, the user and badge stay unchanged, but the response
                // is still returned.
                if (response != null && response.IsSuccess && response.Data != null && response.Data.IsSuccess)
                {
                    // A Data.Count of 3 sets NotificationItems to 3 and sends 3 with the message.
                    // A null user throws here, and the exception goes to the logger.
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
                return await _customLogger.HandleLogError<OperationResult<ShopCartResponse>>(ex);
            }            
        }

        #endregion

    }
}
