/*
 * Declares the profile facade used by callers. It covers creating properties and per-user property
 * values: singly, from a name with a text or byte value, or as a list. It also covers reading
 * values by user id, property name or property id, editing them, deleting one value or all of a
 * user's values, and a shared Config.
 */
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Entidades.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil.Interfaces
{
    public interface IPerfilManager
    {
        IPerfilGeneralConfig Config { get; set; }
        Task<PropiedadValor> CrearAsync(PropiedadValor usuarioPropiedadValor);
        Task<PropiedadValor> CrearAsync(string nombre, string valor, int usuarioId);
        Task<PropiedadValor> CrearAsync(string nombre, byte[] valor, int usuarioId);
        /// <summary>
        /// The list overload reports overall success as a single bool instead of returning the
        /// created values.
        /// </summary>
        Task<bool> CrearAsync(List<PropiedadValor> propiedadesValores);

        Task<Propiedad> CrearAsync(Propiedad propiedad);
        Task<Propiedad> CrearAsync(string nombrePropiedad);

        Task<Propiedad> ObtenerUsuarioPropiedad(string nombrePropiedad);
        Task<PropiedadValor> ObtenerUsuarioPropiedadesValoresPor(int usuarioId);
        Task<bool> EditarPropiedadValor(PropiedadValor usuarioPropiedadValor);
        Task<PropiedadValor> ObtenerUsuarioPropiedadesValor(string nombrePropiedad);
        Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, string nombrePropiedad);
        Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, int propiedadId);
        Task<bool> EliminarPropiedadValorPor(int usuarioId, string nombrePropiedad);
        Task<bool> EliminarPropiedadesUsuario(int usuarioId);
    }
}
