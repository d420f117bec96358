/*
 * Abstract base for query strategies that run Dapper calls on an IDbConnection and keep a
 * SqlConnection and a SqlTransaction beside it. Subclasses supply most overloads. The two virtual
 * ones call Dapper directly on _dbConnection and pass SqlTransactionInstance, so those calls join
 * whatever transaction is set on the strategy. SetParameters copies the connection and transaction
 * references from another strategy, so one strategy can take over another's connection and
 * transaction. The connection has to be set before any query runs.
 */
using System.Data;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using Dapper;
using Microsoft.Data.SqlClient;

namespace BRILATIA.Framework.Data.Dapper.QueryStrategy;

public abstract class BaseQueryStrategy : IQueryStrategy
{
    /// <summary>
    /// Backing field of DbConnection; the virtual overloads read it directly, so setting the
    /// property or this field has the same effect.
    /// </summary>
    protected IDbConnection _dbConnection;

    public IDbConnection DbConnection
    {
        get => _dbConnection;
        set => _dbConnection = value;
    }

    public SqlConnection SqlConnectionInstance { get; set; }
    public SqlTransaction SqlTransactionInstance { get; set; }

    protected BaseQueryStrategy GetInstance()
    {
        return this;
    }

    /// <summary>
    /// Copies references, not objects: afterwards both strategies use the same connection and
    /// transaction, so a commit or rollback through one is seen by the other.
    /// </summary>
    public void SetParameters(IQueryStrategy queryStrategy)
    {
        DbConnection = queryStrategy.DbConnection;
        SqlConnectionInstance = queryStrategy.SqlConnectionInstance;
        SqlTransactionInstance = queryStrategy.SqlTransactionInstance;
    }

    /// <summary>
    /// A call with only sql binds to this overload rather than to those with defaulted parameters,
    /// since C# prefers the candidate that fills no omitted optional arguments.
    /// </summary>
    public abstract Task<IEnumerable<T>> QueryAsync<T>(string sql);

    public abstract Task<IEnumerable<T>> QueryAsync<T>(string sql, CommandType commandType = CommandType.StoredProcedure);

    public virtual Task<IEnumerable<T>> QueryAsync<T>(string sql, CommandType commandType = CommandType.StoredProcedure, int connectionTimeout = 30)
    {
        // connectionTimeout goes into Dapper's commandTimeout position, so it limits each
        // command's run time in seconds, not the time to open the connection; no parameters are
        // sent.
        return _dbConnection.QueryAsync<T>(sql, null, SqlTransactionInstance, connectionTimeout, commandType);
    }

    public abstract Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy? param = null);

    public abstract Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure);

    public abstract Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure, int connectionTimeout = 30);

    public abstract Task<SqlMapper.GridReader> QueryMultipleAsync(string sql, IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure);

    public abstract Task<SqlMapper.GridReader> QueryMultipleAsync(string sql, int connectionTimeout, IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure);

    public abstract Task<int> ExecuteAsync(string sql, IParametersQueryStrategy? param = null);

    public abstract Task<int> ExecuteAsync(string sql, IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure);

    public abstract Task<int> ExecuteAsync(string sql, IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure, int connectionTimeout = 30);

    public abstract Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(string sql, Func<TFirst, TSecond, TReturn> map, string splitOn = "Id");

    public abstract Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(string sql, Func<TFirst, TSecond, TReturn> map, string splitOn = "Id", CommandType commandType = CommandType.StoredProcedure);

    public abstract Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(string sql, Func<TFirst, TSecond, TReturn> map, string splitOn = "Id", IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure);

    public virtual Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TReturn>(string sql, Func<TFirst, TSecond, TThird, TReturn> map, string splitOn = "Id", CommandType commandType = CommandType.StoredProcedure)
    {
        // Sends no parameters, buffers the results and uses the connection's ConnectionTimeout as
        // the command timeout; Dapper cuts each row into three objects at the columns named by
        // splitOn.
        return _dbConnection.QueryAsync(sql, map, null, SqlTransactionInstance, true, splitOn, _dbConnection.ConnectionTimeout, commandType);
    }

    public abstract Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TFour, TReturn>(string sql, Func<TFirst, TSecond, TThird, TFour, TReturn> map, string splitOn = "Id", IParametersQueryStrategy? param = null, CommandType commandType = CommandType.StoredProcedure);
}
