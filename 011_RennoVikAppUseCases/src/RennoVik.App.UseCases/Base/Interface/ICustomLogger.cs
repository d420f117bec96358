/*
 * Defines a logging contract whose methods take an exception or a message and asynchronously
 * return a value of a type the caller picks.
 */
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Base.Interface
{
    public interface ICustomLogger
    {
        /// <summary>
        /// Each return shape (plain T, OperationResult&lt;T&gt;, PagedResult&lt;T&gt;) has two
        /// overloads: one takes an exception and an optional message, the other only a message.
        /// </summary>
        Task<T> HandleLogError<T>(Exception error, string message = null);
        Task<T> HandleLogError<T>(string message);
        Task<OperationResult<T>> HandleLogErrorOperation<T>(Exception error, string message = null);
        Task<OperationResult<T>> HandleLogErrorOperation<T>(string message);
        Task<PagedResult<T>> HandleLogErrorForPaged<T>(Exception error, string message = null);
        Task<PagedResult<T>> HandleLogErrorForPaged<T>(string message);
    }
}
