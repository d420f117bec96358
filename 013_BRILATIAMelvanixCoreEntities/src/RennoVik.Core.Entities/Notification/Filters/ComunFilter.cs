/*
 * Adds province, city and pharmacy selections to FiltroBase, and each selection starts as an empty
 * GenericFilter list.
 */
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Notification.Filters
{
    public class ComunFilter : FiltroBase
    {
        public List<GenericFilter> Provinces { get; set; } = new List<GenericFilter>();
        public List<GenericFilter> Cities { get; set; } = new List<GenericFilter>();
        public List<GenericFilter> Pharmacy { get; set; } = new List<GenericFilter>();
    }
}
