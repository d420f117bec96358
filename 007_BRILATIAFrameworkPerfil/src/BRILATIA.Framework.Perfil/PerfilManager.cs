/*
 * Forwards profile operations to the property and property-value repositories given to the
 * constructor. It adds two small conveniences: building a PropiedadValor from a name, a text value
 * and a user id, and creating a list of values one at a time. Armar stores a transaction and its
 * connection on the manager, and nothing in this class passes them on to the repositories. Config
 * is not set by the constructor and stays null until assigned from outside.
 */
using BRILATIA.Framework.Perfil.Entidades;
using BRILATIA.Framework.Perfil.Entidades.Interfaces;
using BRILATIA.Framework.Perfil.Interfaces;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Perfil
{
    public class PerfilManager : IPerfilManager
    {
        private IPropiedadRepository PropiedadRepository { get; set; }
        private IPropiedadValorRepository PropiedadValorRepository { get; set; }
        public IPerfilGeneralConfig Config { get; set; }

        public SqlConnection SqlConnectionInstance { get; set; }
        public SqlTransaction SqlTransactionInstance { get; set; }

        public PerfilManager(IPropiedadRepository propiedadRepository,
                             IPropiedadValorRepository propiedadValorRepository
                             )
        {
            this.PropiedadRepository = propiedadRepository;
            this.PropiedadValorRepository = propiedadValorRepository;
        }

        /// <summary>
        /// Reading sqlTransaction.Connection throws if sqlTransaction is null.
        /// </summary>
        public void Armar(SqlTransaction sqlTransaction)
        {
            SqlTransactionInstance = sqlTransaction;
            SqlConnectionInstance = sqlTransaction.Connection;
        }

        /// <summary>
        /// Crea o actualiza el valor de una propiedad de un usuario.
        /// </summary>
        /// <param name="usuarioPropiedadValor">Objeto pripiedad valor a crear.</param>
        /// <returns>El objeto creado/actualizado.</returns>
        public async Task<PropiedadValor> CrearAsync(PropiedadValor usuarioPropiedadValor)
        {
            return await PropiedadValorRepository.CrearAsync(usuarioPropiedadValor);
        }

        public async Task<PropiedadValor> CrearAsync(string nombre, string valor, int usuarioId)
        {
            // Only the property name is filled in, because the value repository identifies the
            // property by Propiedad.Nombre when saving.
            var propiedadValor = new PropiedadValor { Propiedad = new Propiedad { Nombre = nombre }, UsuarioId = usuarioId, Valor = valor };
            return await PropiedadValorRepository.CrearAsync(propiedadValor);
        }

        public Task<PropiedadValor> CrearAsync(string nombre, byte[] valor, int usuarioId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Saves the values one by one in list order and stops at the first null result, returning
        /// false; nothing here undoes items already saved. For example, with three items where the
        /// second returns null, the first stays saved, the third is never attempted, and the result
        /// is false. An empty list returns true, and a null list throws at the foreach.
        /// </summary>
        public async Task<bool> CrearAsync(List<PropiedadValor> propiedadesValores)
        {
            bool retorno = true;
            foreach (var item in propiedadesValores)
            {
                var result = await CrearAsync(item);
                if (result is null)
                    return false;
            }
            return retorno;
        }

        /// <summary>
        /// Crea o actualiza una Propiedad.
        /// </summary>
        /// <param name="propiedad">Propiedad a crear/actualizar.</param>
        /// <returns>El objeto creado/actualizado.</returns>
        public async Task<Propiedad> CrearAsync(Propiedad propiedad)
        {
            return await PropiedadRepository.CrearAsync(propiedad);
        }

        /// <summary>
        /// The repository saves the property and then rereads it by name, returning null if the
        /// save produced no rows.
        /// </summary>
        public async Task<Propiedad> CrearAsync(string nombrePropiedad)
        {
            return await PropiedadRepository.CrearAsync(nombrePropiedad);
        }

        public Task<Propiedad> ObtenerUsuarioPropiedad(string nombrePropiedad)
        {
            throw new System.NotImplementedException();
        }

        public Task<PropiedadValor> ObtenerUsuarioPropiedadesValoresPor(int usuarioId)
        {
            throw new System.NotImplementedException();
        }


        public Task<bool> EditarPropiedadValor(PropiedadValor usuarioPropiedadValor)
        {
            throw new System.NotImplementedException();
        }

        public Task<PropiedadValor> ObtenerUsuarioPropiedadesValor(string nombrePropiedad)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Both lookups pass straight to the value repository and return null when it finds no row.
        /// </summary>
        public async Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, string nombrePropiedad)
        {
            return await PropiedadValorRepository.ObtenerPorUsuarioAsync(usuarioId, nombrePropiedad);
        }

        public async Task<PropiedadValor> ObtenerPorUsuarioAsync(int usuarioId, int propiedadId)
        {
            return await PropiedadValorRepository.ObtenerPorUsuarioAsync(usuarioId, propiedadId);
        }

        public Task<bool> EliminarPropiedadValorPor(int usuarioId, string nombrePropiedad)
        {
            throw new System.NotImplementedException();
        }

        public Task<bool> EliminarPropiedadesUsuario(int usuarioId)
        {
            throw new System.NotImplementedException();
        }
    }
}
