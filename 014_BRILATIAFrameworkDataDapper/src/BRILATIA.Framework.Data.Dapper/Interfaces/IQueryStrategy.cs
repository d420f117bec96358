/*
 * Extends IDirectQueryStrategy with settable connection, SqlConnection and SqlTransaction
 * properties; DataDapperAutofacModule fills only DbConnection.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace BRILATIA.Framework.Data.Dapper.Interfaces;

public interface IQueryStrategy : IDirectQueryStrategy
{
    IDbConnection DbConnection { get; set; }
    SqlConnection SqlConnectionInstance { get; set; }
    SqlTransaction SqlTransactionInstance { get; set; }
}
