namespace BRILATIA.Framework.Membresia.Entidades.Interfaces
{
    /// <summary>
    /// Interfaz del usuario que debe implementar para la carga masiva de usuarios, desde excel.
    /// </summary>
    public interface IUsuarioDesdeExcel
    {
        /// <summary>
        /// Nombres del usuario
        /// </summary>
        string Nombres { get; set; }
        /// <summary>
        /// Apellidos del usuario
        /// </summary>
        string Apellidos { get; set; }
        /// <summary>
        /// email del usuario
        /// </summary>
        string Email { get; set; }
        /// <summary>
        /// Identificador del usuario
        /// </summary>
        string Identificador { get; set; }
        /// <summary>
        /// El salt usado para el password
        /// </summary>
        byte[] Salt { get; set; }
        /// <summary>
        /// El pasword del usuario
        /// </summary>
        byte[] Password { get; set; }
        /// <summary>
        /// Identificador de la entidad
        /// </summary>
        int TenantId { get; set; }
        /// <summary>
        /// Identificador del usuario quien usa el sistema de carga masiva
        /// </summary>
        int UsuarioModificacionId { get; set; }
        /// <summary>
        /// Los roles que debe tener el administrador
        /// </summary>
        string RolesFuncionales { get; set; }
        /// <summary>
        /// Los grupos a los cuales el usuario debe asociarse.
        /// </summary>
        string GruposAutorizacion { get; set; }

    }
}
