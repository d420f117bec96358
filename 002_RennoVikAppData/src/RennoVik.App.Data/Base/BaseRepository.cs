/*
 * Shared checks that turn service results into either a usable value or an exception, for
 * repositories that derive from BaseRepository.
 */
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Linq;

namespace RennoVik.App.Data.Base
{
    public class BaseRepository
    {
        /// <summary>
        /// Failure precedence: the first error's Message, then the first entry of Messages, then a
        /// generic text; a failed result with two errors throws the first error's text and ignores
        /// Messages. A success with null Data also throws. The response itself must not be null,
        /// since IsSuccess is read first.
        /// </summary>
        public OperationResult<T> HandleResponse<T>(OperationResult<T> response)
        {
            if (response.IsSuccess)
            {
                if (response.Data == null) throw new Exception("La API no devolvió ninguno valor");
                return response;
            }

            if (response.Errors != null && response.Errors.Any())
            {
                throw new Exception(response.Errors.First().Message);
            }

            if (response.Messages != null && response.Messages.Any())
            {
                throw new Exception(response.Messages.First());
            }

            throw new Exception("La API devolvió un resultado no exitoso");
        }

        /// <summary>
        /// Paged variant: success needs non-null Rows, so an empty list passes; a failure throws
        /// Message when it is non-empty, otherwise a generic text.
        /// </summary>
        public PagedResult<T> HandleResponse<T>(PagedResult<T> response)
        {
            if (response.IsSuccess)
            {
                if (response.Rows == null) throw new Exception("La API no devolvió ninguno valor");
                return response;
            }

            if (!string.IsNullOrEmpty(response.Message))
            {
                throw new Exception(response.Message);
            }

            throw new Exception("La API devolvió un resultado no exitoso");
        }
    }
}
