/*
 * Carries an operation's data, a success flag, and exception and message lists that start out
 * empty rather than null. The message constructor marks the result as failed and records that
 * message.
 */
using System;
using System.Collections.Generic;

namespace BRILATIA.Framework.Libreria.Comun
{
    public class OperationResult<T>
    {
        public OperationResult()
        {
        }

        public OperationResult(string message)
        {
            IsSuccess = false;
            Messages.Add(message);
        }

        public bool IsSuccess { get; set; }

        public T Data { get; set; }

        public List<Exception> Errors { get; set; } = new List<Exception>();

        public List<string> Messages { get; set; } = new List<string>();
    }
}
