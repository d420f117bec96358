namespace RennoVik.Core.Entities 
{
    /// <summary>
    /// Objetivo: Mapear correctamente el resultado de llamadas a stores procedures que devuelven BarrioId y ZonaId en sus resultados.
    /// </summary>
    public class BarrioZona 
    {

        /// <summary>
        /// BarrioId is not nullable here, unlike in BarrioCompleto, so this type cannot express
        /// 'all neighborhoods'.
        /// </summary>
        public bool Exito { get; set; }

        public string Mensaje { get; set; }

        /// <summary>
        /// ZonaId del resultado de la operación.
        /// </summary>
        public int ZonaId { get; set; }

        /// <summary>
        /// BarrioId del resultado de la operación.
        /// </summary>
        public int BarrioId { get; set; }

    }
}
