using System.Text.Json.Serialization;

namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase que contiene los datos de un permiso
    /// </summary>
    public class Permiso
    {
        /// <summary>
        /// Identificador del permiso
        /// </summary>
        [JsonPropertyName("permisoId")]
        public int PermisoId { get; set; }
        /// <summary>
        /// Nombre del permiso
        /// </summary>
        [JsonPropertyName("nombre")]
        public string Nombre { get; set; }
        /// <summary>
        /// Descripción de para que se usa el permiso.
        /// </summary>
        [JsonPropertyName("descripcion")]
        public string Descripcion { get; set; }
        /// <summary>
        /// Identificador del permiso padre.
        /// </summary>
        [JsonPropertyName("permisoPadreId")]
        public int? PermisoPadreId { get; set; }
    }
}
