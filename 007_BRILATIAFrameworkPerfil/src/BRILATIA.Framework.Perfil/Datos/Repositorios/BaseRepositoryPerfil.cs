/*
 * Holds the connection, transaction and query strategy that the profile repositories share. The
 * query strategy is assigned from outside. Armar binds an existing transaction to the repository
 * and to that strategy, so that queries run through the strategy join that transaction.
 */
using BRILATIA.Framework.Perfil.Interfaces;
using System.Data;
using Microsoft.Data.SqlClient;
using BRILATIA.Framework.Data.Dapper.Interfaces;

namespace BRILATIA.Framework.Perfil.Datos.Repositorios
{
    public class BaseRepositoryPerfil : IBaseRepositoryPerfil
    {
        public IDbConnection DbConnection { get; set; }
        public SqlConnection SqlConnectionInstance { get; set; }
        public SqlTransaction SqlTransactionInstance { get; set; }
        public IQueryStrategy QueryStrategy { get; set; }

        public void Armar(SqlTransaction sqlTransaction)
        {
            SqlTransactionInstance = sqlTransaction;
            SqlConnectionInstance = sqlTransaction.Connection;
            // QueryStrategy must already be assigned or this line throws. The strategy needs both
            // the transaction and its connection because the repositories run their queries
            // through it, not through these properties.
            QueryStrategy.SqlTransactionInstance = sqlTransaction;
            QueryStrategy.SqlConnectionInstance = sqlTransaction.Connection;
        }
    }
}
