/*
 * Pins how BaseRepository.HandleResponse treats an operation result and a paged result. A
 * successful answer that carries data is returned as the same object. Anything else throws an
 * Exception whose message is the first reason found, with fixed Spanish texts as the fallback.
 */
using System;
using System.Collections.Generic;
using BRILATIA.Framework.Libreria.Comun;
using RennoVik.App.Data.Base;
using Xunit;

namespace App.Core.Tests
{
    public class BaseRepositoryTests
    {
        [Theory]
        [InlineData(true, "dato", null, null, null)]
        [InlineData(true, null, null, null, "La API no devolvió ninguno valor")]
        [InlineData(false, null, "error de la API", "mensaje", "error de la API")]
        [InlineData(false, null, null, "mensaje de la API", "mensaje de la API")]
        [InlineData(false, null, null, null, "La API devolvió un resultado no exitoso")]
        public void HandleResponse_passes_a_good_answer_and_throws_the_first_reason_otherwise(bool isSuccess, string data, string error, string message, string expectedError)
        {
            // Errors is null when no error is given, while Messages is an empty list. The rows
            // show the order of reasons: an error's message wins over a message, a message is used
            // when there is no error, and a fixed text is used when neither exists. Success with
            // null data throws the "no value" text.
            var response = new OperationResult<string>
            {
                IsSuccess = isSuccess,
                Data = data,
                Errors = error == null ? null : new List<Exception> { new Exception(error) },
                Messages = message == null ? new List<string>() : new List<string> { message }
            };

            if (expectedError == null)
            {
                // Assert.Same shows the response object itself comes back, not a copy.
                Assert.Same(response, new BaseRepository().HandleResponse(response));
            }
            else
            {
                Assert.Equal(expectedError, Assert.Throws<Exception>(() => new BaseRepository().HandleResponse(response)).Message);
            }
        }

        [Theory]
        [InlineData(true, true, null, null)]
        [InlineData(true, false, null, "La API no devolvió ninguno valor")]
        [InlineData(false, false, "sin unidades", "sin unidades")]
        [InlineData(false, false, null, "La API devolvió un resultado no exitoso")]
        public void HandleResponse_of_a_page_passes_rows_and_throws_the_message_otherwise(bool isSuccess, bool hasRows, string message, string expectedError)
        {
            // Null Rows stands for a page without rows. A successful page without rows throws the
            // "no value" text, and a failed page throws its Message when it has one.
            var response = new PagedResult<int> { IsSuccess = isSuccess, Rows = hasRows ? new[] { 1 } : null, Message = message };

            if (expectedError == null)
            {
                Assert.Same(response, new BaseRepository().HandleResponse(response));
            }
            else
            {
                Assert.Equal(expectedError, Assert.Throws<Exception>(() => new BaseRepository().HandleResponse(response)).Message);
            }
        }
    }
}
