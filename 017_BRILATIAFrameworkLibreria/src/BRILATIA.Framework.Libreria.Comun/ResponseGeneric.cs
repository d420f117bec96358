/*
 * Response that holds only a success flag.
 */
namespace BRILATIA.Framework.Libreria.Comun
{
    public class ResponseGeneric
    {
        public bool IsSuccess { get; set; }
    }
}
