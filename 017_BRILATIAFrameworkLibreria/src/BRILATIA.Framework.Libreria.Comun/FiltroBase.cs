/*
 * Base filter with paging, search words and a sort column; Reset clears only the search words and
 * leaves paging and ordering as they were.
 */
namespace BRILATIA.Framework.Libreria.Comun
{
    public class FiltroBase
    {
        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public string PalabrasABuscar { get; set; }

        public string ColumnaAOrdenar { get; set; }

        public virtual void Reset()
        {
            PalabrasABuscar = null;
        }
    }
}
