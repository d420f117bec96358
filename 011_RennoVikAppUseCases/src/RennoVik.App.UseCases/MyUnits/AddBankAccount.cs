/*
 * Passes a bank account to the my-units repository and hands back its result, turning failures
 * into return values instead of exceptions. A cancelled task yields null, while any other
 * exception yields an OperationResult built from the exception message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.Core.Entities;

namespace RennoVik.App.UseCases.MyUnits
{
    public class AddBankAccount
    {
        #region Attributes

        private IMyUnitsRepository _myUnitsRepository = null;
        private ICustomLogger _customLogger = null;
        #endregion

        #region Constructors

        public AddBankAccount(IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Callers must check for null before reading the result, because cancellation returns no
        /// OperationResult at all.
        /// </summary>
        public async Task<OperationResult<bool>> Invoke(CancellationToken ct, BankAccount bankaccount)
        {
            try
            {
                return await _myUnitsRepository.AddBankAccountAsync(ct, bankaccount);
            }
            catch (TaskCanceledException)
            {
                return null;
            }            
            catch (Exception ex)
            {
                return new OperationResult<bool>(ex.Message);
            }
        }

        #endregion

    }
}
