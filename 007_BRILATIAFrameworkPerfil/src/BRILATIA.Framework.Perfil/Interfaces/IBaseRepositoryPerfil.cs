/*
 * Declares the connection and transaction state a profile repository exposes, and Armar, which
 * binds an existing transaction to it.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace BRILATIA.Framework.Perfil.Interfaces
{
    public interface IBaseRepositoryPerfil
    {
        IDbConnection DbConnection { get; set; }
        SqlConnection SqlConnectionInstance { get; set; }
        public SqlTransaction SqlTransactionInstance { get; set; }

        void Armar(SqlTransaction sqlTransaction);
    }
}
