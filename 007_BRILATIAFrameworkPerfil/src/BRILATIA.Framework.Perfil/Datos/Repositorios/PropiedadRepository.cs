/*
 * Creates and looks up properties by name through two stored procedures run on the shared query
 * strategy. Creating calls the save procedure and, if it returns any row, reads the property back
 * by name. ObtenerOCrearAsync tries the read first and creates the property only when nothing is
 * found.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BRILATIA.Framework.Data.Dapper.QueryStrategy;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Interfaces;

namespace BRILATIA.Framework.Perfil.Datos.Repositorios
{
    public class PropiedadRepository : BaseRepositoryPerfil, IPropiedadRepository
    {
        private const string QueryPropiedadGuardar = "[perfil].[UsuarioPropiedad_Guardar]";
        private const string QueryPropiedadObtener = "[perfil].[UsuarioPropiedad_Obtener]";

        public async Task<Propiedad> CrearAsync(string nombrePropiedad)
        {
            var parameters = new ParametersQueryStrategy();
            parameters.Add("@Nombre", nombrePropiedad);

            var nuevoResult = await QueryStrategy.QueryAsync<RespuestaGenerica>(QueryPropiedadGuardar, parameters);
            Propiedad propiedadRetorno = null;

            // If the save procedure returns no rows, creation returns null without attempting the
            // read back.
            if (nuevoResult.Any())
            {
                propiedadRetorno = await ObtenerAsync(nombrePropiedad);
            }
            return propiedadRetorno;
        }

        public async Task<Propiedad> CrearAsync(Propiedad usuarioPropiedad)
        {
            // Only Nombre is passed on, so other fields of the given object are ignored; the
            // result is the object read back from the database.
            return await CrearAsync(usuarioPropiedad.Nombre);
        }

        public async Task<Propiedad> ObtenerOCrearAsync(string nombrePropiedad)
        {
            var result = await ObtenerAsync(nombrePropiedad);

            if (result is null)
                result = await CrearAsync(nombrePropiedad);
            return result;
        }

        public async Task<Propiedad> ObtenerAsync(string nombrePropiedad)
        {
            var parameters = new ParametersQueryStrategy().Add("@Nombre", nombrePropiedad);

            // FirstOrDefault yields null when no row matches, and ObtenerOCrearAsync relies on
            // that null to decide to create.
            return (await QueryStrategy.QueryAsync<Propiedad>(QueryPropiedadObtener, parameters)).FirstOrDefault();
        }
    }
}
