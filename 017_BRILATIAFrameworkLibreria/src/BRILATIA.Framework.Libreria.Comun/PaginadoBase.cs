/*
 * Declares an empty paging base class with no members.
 */
namespace BRILATIA.Framework.Libreria.Comun
{
    public class PaginadoBase
    {
    }
}
