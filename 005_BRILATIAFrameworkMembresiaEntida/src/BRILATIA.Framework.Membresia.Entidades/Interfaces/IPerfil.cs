namespace BRILATIA.Framework.Membresia.Entidades.Interfaces
{
    /// <summary>
    /// Interfaz del Perfil que define los datos mínimos de todos los perfiles
    /// </summary>
    public interface IPerfil
    {
        int AmbitoActualId { get; set; }
        string Descripcion { get; set; }
        string EntidadActualDescripcion { get; set; }
        int EntidadActualGruposCantidad { get; set; }
        /// <summary>
        /// Nullable, unlike OrganizacionId and AmbitoActualId, so a profile can exist without a
        /// current entity.
        /// </summary>
        int? EntidadActualId { get; set; }
        int EntidadesAsociadasCantidad { get; set; }
        int Numero { get; set; }
        int? OrganismoId { get; set; }
        int OrganizacionId { get; set; }
    }
}
