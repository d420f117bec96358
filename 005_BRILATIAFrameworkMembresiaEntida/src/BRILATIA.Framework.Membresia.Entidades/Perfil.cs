/*
 * Plain data holder that implements IPerfil and has no logic of its own.
 */
using BRILATIA.Framework.Membresia.Entidades.Interfaces;

namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase para los perfiles de los usuarios
    /// </summary>
    public class Perfil : IPerfil
    {
        public int OrganizacionId { get; set; }
        /// <summary>
        /// OrganismoId and EntidadActualId are nullable, so an absent value stays null rather than
        /// 0. The other ids and counts default to 0.
        /// </summary>
        public int? OrganismoId { get; set; }
        public int? EntidadActualId { get; set; }
        public string EntidadActualDescripcion { get; set; }
        public int AmbitoActualId { get; set; }
        public int EntidadActualGruposCantidad { get; set; }
        public int EntidadesAsociadasCantidad { get; set; }
        public int Numero { get; set; }
        public string Descripcion { get; set; }
    }
}
