using System.Collections.Generic;
using System.Threading.Tasks;
using Welreno.Api.Client.Entities;

namespace Welreno.Api.Client.Interfaces
{
    /// <summary>
    /// Section id and page size must be positive. WelrenoApiClient returns null, not an empty list,
    /// when the call fails.
    /// </summary>
    public interface IWelrenoApiClient
    {
        /// <summary>
        /// Obtenemos una cantidad de noticias que pertenecen a una determinada seccion
        /// </summary>
        /// <param name="sectionId">Identificador de la seccion</param>
        /// <param name="pageSize">Cantidad de noticias a devolver</param>
        /// <returns>Lista de noticias</returns>
        Task<List<Article>> GetArticlesFromSectionAsync(int sectionId, int pageSize);
    }
}
