namespace BRILATIA.Framework.Membresia.Entidades.Interfaces
{
    /// <summary>
    /// Minimal contract every Ambito exposes: numeric id and description.
    /// </summary>
    public interface IAmbito
    {
        /// <summary>
        /// Identificador del ámbito
        /// </summary>
        int AmbitoId { get; set; }

        /// <summary>
        /// Descripción del ámbito
        /// </summary>
        string Descripcion { get; set; }        
    }
}
