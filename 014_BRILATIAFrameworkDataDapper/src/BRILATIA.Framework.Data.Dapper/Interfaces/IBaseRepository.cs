/*
 * Contract for a repository that exposes its connection, SQL Server transaction and query strategy
 * as settable properties, plus Armar taking a transaction.
 */
using System.Data;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using Microsoft.Data.SqlClient;

namespace BRILATIA.Framework.Data.Dapper.Interfaces;

public interface IBaseRepository
{
    IDbConnection DbConnection { get; set; }
    SqlConnection SqlConnectionInstance { get; set; }
    SqlTransaction SqlTransactionInstance { get; set; }
    void Armar(SqlTransaction sqlTransaction);
    IQueryStrategy QueryStrategy { get; set; }
}
