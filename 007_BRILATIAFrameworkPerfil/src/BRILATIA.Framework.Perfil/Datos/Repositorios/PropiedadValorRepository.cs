/*
 * Stores and reads a user's value for a property through two stored procedures on the shared query
 * strategy. Saving sends the property name, user id and value. If the procedure returns any row,
 * the first row's Id is taken as the property id and used to read the stored value back by user
 * and id. Reads take the first matching row, looked up by user with either the property name or
 * the property id.
 */
using BRILATIA.Framework.Data.Dapper.QueryStrategy;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil.Datos.Repositorios
{
    public class PropiedadValorRepository : BaseRepositoryPerfil, IPropiedadValorRepository
    {
        private const string QueryPropiedadValorGuardar = "perfil.UsuarioPropiedadValor_Guardar";
        private const string QueryPropiedadValorObtener = "perfil.UsuarioPropiedadValor_Obtener";


        public async Task<PropiedadValor> CrearAsync(PropiedadValor usuarioPropiedadValor)
        {
            var parameters = new ParametersQueryStrategy();
            // Propiedad must be non-null, because its Nombre is read here before any query runs.
            // The property is sent by name, not by id.
            parameters
                .Add("@PropiedadNombre", usuarioPropiedadValor.Propiedad.Nombre)
                .Add("@UsuarioId", usuarioPropiedadValor.UsuarioId)
                .Add("@Valor", usuarioPropiedadValor.Valor);

            var idsGrabados = await QueryStrategy.QueryAsync<RespuestaGenerica>(QueryPropiedadValorGuardar, parameters);
            PropiedadValor result = null;

            // No returned rows means creation yields null and no read back is attempted.
            if (idsGrabados.Any())
            {
                // Rereads by the id returned from the save rather than by name, using the int
                // overload below.
                result = await ObtenerPorUsuarioAsync(usuarioPropiedadValor.UsuarioId, (int)idsGrabados.First().Id.Value);
            }
            return result;
        }

        public Task<bool> EditarPropiedadValorPorUsuarioId(PropiedadValor usuarioPropiedadValor)
        {
            throw new NotImplementedException();
        }

        public Task<bool> EliminarPropiedadesUsuarioAsync(int usuarioId)
        {
            throw new NotImplementedException();
        }

        public Task<bool> EliminarPropiedadValorAsync(int usuarioId, string nombrePropiedad)
        {
            throw new NotImplementedException();
        }

        public Task<List<PropiedadValor>> ListadoAsync(int usuarioId)
        {
            throw new NotImplementedException();
        }

        public async Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, string nombrePropiedad)
        {
            var parameters = new ParametersQueryStrategy()
                .Add("@PropiedadNombre", nombrePropiedad)
                .Add("@UsuarioId", usuarioId);

            return (await QueryStrategy.QueryAsync<PropiedadValor>(QueryPropiedadValorObtener, parameters)).FirstOrDefault();
        }

        public async Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, int propiedadId)
        {
            var parameters = new ParametersQueryStrategy()
                .Add("@PropiedadId", propiedadId)
                .Add("@UsuarioId", usuarioId);
            return (await QueryStrategy.QueryAsync<PropiedadValor>(QueryPropiedadValorObtener, parameters)).FirstOrDefault();
        }

        public Task<PropiedadValor> ObtenerUsuarioPropiedadesValorPorUsuarioAsync(string nombrePropiedad)
        {
            throw new NotImplementedException();
        }
    }
}
