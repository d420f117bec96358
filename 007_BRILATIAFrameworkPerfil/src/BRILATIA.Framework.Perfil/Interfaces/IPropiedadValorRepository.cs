/*
 * Declares storage of per-user property values: creating one, listing a user's values, editing,
 * reading by user, and deleting one value or all values of a user.
 */
using BRILATIA.Framework.Perfil.Entidades;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil.Interfaces
{
    public interface IPropiedadValorRepository
    {
        Task<PropiedadValor> CrearAsync(PropiedadValor usuarioPropiedadValor);
        Task<List<PropiedadValor>> ListadoAsync(int usuarioId);
        Task<bool> EditarPropiedadValorPorUsuarioId(PropiedadValor usuarioPropiedadValor);
        Task<PropiedadValor> ObtenerUsuarioPropiedadesValorPorUsuarioAsync(string nombrePropiedad);
        /// <summary>
        /// The two ObtenerPorUsuarioAsync overloads differ only in identifying the property by name
        /// or by id.
        /// </summary>
        Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, string nombrePropiedad);
        Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, int propiedadId);
        Task<bool> EliminarPropiedadValorAsync(int usuarioId, string nombrePropiedad);
        Task<bool> EliminarPropiedadesUsuarioAsync(int usuarioId);
    }
}
