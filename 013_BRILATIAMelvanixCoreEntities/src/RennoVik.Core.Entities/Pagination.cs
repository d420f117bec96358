namespace RennoVik.Core.Entities 
{
    /// <summary>
    /// Base class, so each row (for example Unit) also carries the total count that matches the
    /// criteria.
    /// </summary>
    public class Pagination 
    {
        /// <summary>
        /// Cantidad total de entidades que encaja con el criterio ingresado.
        /// </summary>
        public int TotalFilas { get; set; }
    }
}
