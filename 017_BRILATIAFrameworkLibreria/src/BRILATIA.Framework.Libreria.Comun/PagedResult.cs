/*
 * One page of rows with a success flag, a message and the total page count.
 */
using System.Collections.Generic;

namespace BRILATIA.Framework.Libreria.Comun
{
    public class PagedResult<T>
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public IEnumerable<T> Rows { get; set; }

        public int TotalPages { get; set; }
    }
}
