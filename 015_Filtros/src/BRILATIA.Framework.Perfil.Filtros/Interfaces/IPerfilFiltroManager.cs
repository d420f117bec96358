/*
 * Contract for saving filters as user profile values and reading them back, either by an explicit
 * user id and key or by those the filter carries. Saves report success as a bool.
 */
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Entidades.Interfaces;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil.Filtros.Interfaces
{
    public interface IPerfilFiltroManager
    {
        IPerfilGeneralConfig Config { get; set; }

        Task<bool> GuardarAsync(int usuarioId, string clave, string filtroData);
        Task<bool> GuardarAsync<T>(int usuarioId, string clave, T filtro)
            where T : IFiltroAutoguardable;

        Task<bool> GuardarAsync<T>(T filtro)
            where T : IFiltroAutoguardable;

        Task<T> ObtenerAsync<T>(int usuarioId, string clave);
        Task<T> ObtenerAsync<T>(int usuarioId)
            where T : IFiltroAutoguardable, new();

        Task<T> ObtenerAsync<T>(T filtro)
            where T : IFiltroAutoguardable;
    }
}
