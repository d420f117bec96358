namespace RennoVik.Core.Entities
{
    /// <summary>
    /// Objeto que representa los permisos que posee un usuario registrado
    /// </summary>
    public class Permiso
    {
        public string Descripcion { get; set; }
        public string Nombre { get; set; }
        public int PermisoId { get; set; }
        /// <summary>
        /// Not nullable, so a permission without a parent still holds a number here.
        /// </summary>
        public int PermisoPadreId { get; set; }
    }
}
