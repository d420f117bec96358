/*
 * Contract for shared lookup lists, phone types and credit card networks, each returned as an
 * OperationResult wrapping a list.
 */
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Common.Interfaces
{
    public interface ICommonRepository
    {
        Task<OperationResult<List<PhoneType>>> GetPhoneTypesAsync(CancellationToken ct);
        Task<OperationResult<List<CreditCardNetwork>>> GetCreditCardNetworkAsync(CancellationToken ct);
    }
}
