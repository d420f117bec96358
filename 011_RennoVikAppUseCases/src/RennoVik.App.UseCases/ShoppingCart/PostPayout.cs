/*
 * Submits a payout for a transaction id through the shopping-cart repository and returns the
 * PayoutResponse result as received. Unlike the other cart cases here, it does not touch the user,
 * the cart count or MessagingCenter. Cancellation returns null, and any other exception is passed
 * to the custom logger's HandleLogError, whose result is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.ShoppingCart.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.Core.Entities;
using RennoVik.App.UseCases.Base.Interface;

namespace RennoVik.App.UseCases.ShoppingCart
{
    public class PostPayout
    {
        #region Attributes

        private IShoppingCartRepository _shoppingCartRepository = null;
        private ICustomLogger _customLogger = null;
        private IAccountRepository _accountRepository = null;
        #endregion

        #region Constructors

        public PostPayout(IShoppingCartRepository shoppingCartRepository, ICustomLogger customLogger, IAccountRepository accountRepository)
        {
            _shoppingCartRepository = shoppingCartRepository;
            _customLogger = customLogger;
            _accountRepository = accountRepository;            
        }

        #endregion

        #region Actions

        public async Task<OperationResult<PayoutResponse>> Invoke(CancellationToken ct, int transactionId)
        {

            try
            {
                // The transaction id goes to the repository as it is; no range or zero check is
                // made here.
                return await _shoppingCartRepository.PostPayoutAsync(ct, transactionId);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return await _customLogger.HandleLogError<OperationResult<PayoutResponse>>(ex);
            }            
        }

        #endregion

    }
}
