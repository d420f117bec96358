using BRILATIA.Framework.Membresia.Entidades.Interfaces;

namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase con los datos mínimos de un Ambito
    /// </summary>
    public class Ambito : IAmbito
    {
        /// <summary>
        /// Identificador del ámbito
        /// </summary>
        public int AmbitoId { get; set; }
        /// <summary>
        /// Descripción del ámbito.
        /// </summary>
        public string Descripcion { get; set; }
    }
}
