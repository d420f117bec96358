/*
 * Runs Dapper commands so that they take part in the current SqlTransactionInstance when one is
 * set. Every method gets its connection from GetConnection and passes the transaction, which may
 * be null, to Dapper. By default the command timeout is the connection's ConnectionTimeout value
 * in seconds. Overloads taking connectionTimeout use the caller's value instead. Overloads without
 * a command type forward to ones with an explicit StoredProcedure.
 */
using System.Data;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using Dapper;
using BRILATIA.Framework.Data.Dapper.Extensions;
using Microsoft.Data.SqlClient;

namespace BRILATIA.Framework.Data.Dapper.QueryStrategy;

public class TransactionQueryStrategy : BaseQueryStrategy, ITransactionQueryStrategy
{
    /// <summary>
    /// The command type must be passed explicitly. Calling QueryAsync&lt;T&gt;(sql) alone would
    /// bind to this method again and recurse.
    /// </summary>
    public override Task<IEnumerable<T>> QueryAsync<T>(string sql)
    {
        return QueryAsync<T>(sql, CommandType.StoredProcedure);
    }

    /// <summary>
    /// No parameters are sent, so the procedure or text must need none.
    /// </summary>
    public override async Task<IEnumerable<T>> QueryAsync<T>(string sql, CommandType commandType = CommandType.StoredProcedure)
    {
        SqlConnection conn = GetConnection();

        return await conn.QueryAsync<T>(
            sql,
            null,
            SqlTransactionInstance,
            _dbConnection.ConnectionTimeout,
            commandType);
    }

    /// <summary>
    /// In a transaction the command must run on the transaction's own connection, because SqlClient
    /// rejects a transaction bound to a different connection. Without a transaction, a new
    /// connection is built from _dbConnection's connection string. Dapper opens it if it is closed
    /// and closes it after the call.
    /// </summary>
    private SqlConnection GetConnection()
    {
        return SqlTransactionInstance?.Connection ?? new SqlConnection(_dbConnection.ConnectionString);
    }


    public override Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy param = null)
    {
        // As with the sql-only overload, the explicit command type avoids binding back to this
        // same method.
        return QueryAsync<T>(sql, param, CommandType.StoredProcedure);
    }

    public override async Task<IEnumerable<T>> QueryAsync<T>(
        string sql,
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure)
    {
        SqlConnection conn = GetConnection();

        return await conn.QueryAsync<T>(
            sql,
            param?.Items,
            SqlTransactionInstance,
            _dbConnection.ConnectionTimeout,
            commandType);
    }

    /// <summary>
    /// The caller sets the command timeout in seconds; the default is 30, and 0 means SqlClient
    /// waits without limit.
    /// </summary>
    public override async Task<IEnumerable<T>> QueryAsync<T>(
        string sql,
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure,
        int connectionTimeout = 30
        )
    {
        SqlConnection conn = GetConnection();

        return await conn.QueryAsync<T>(
            sql,
            param?.Items,
            SqlTransactionInstance,
            connectionTimeout,
            commandType);
    }

    /// <summary>
    /// The timeout comes from the DbConnection property, not from the _dbConnection field used by
    /// the other overloads.
    /// </summary>
    public override Task<SqlMapper.GridReader> QueryMultipleAsync(
        string sql,
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure)
    {
        return GetConnection().QueryMultipleAsync(
            sql,
            param?.Items,
            SqlTransactionInstance,
            DbConnection.ConnectionTimeout,
            commandType);
    }

    /// <summary>
    /// connectionTimeout comes before the optional parameters, so this overload is chosen only when
    /// a timeout is passed positionally.
    /// </summary>
    public override Task<SqlMapper.GridReader> QueryMultipleAsync(
        string sql,
        int connectionTimeout,
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure)
    {
        return GetConnection().QueryMultipleAsync(
            sql,
            param?.Items,
            SqlTransactionInstance,
            connectionTimeout,
            commandType);
    }

    public override async Task<int> ExecuteAsync(
        string sql,
        IParametersQueryStrategy param = null)
    {
        // The explicit command type makes this bind to the three-argument overload instead of
        // recursing.
        return await ExecuteAsync(sql, param, CommandType.StoredProcedure);
    }

    public override async Task<int> ExecuteAsync(
        string sql,
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure)
    {
        SqlConnection conn = GetConnection();

        return await conn.ExecuteAsync(
            sql,
            param?.Items,
            SqlTransactionInstance,
            _dbConnection.ConnectionTimeout,
            commandType);
    }

    public override async Task<int> ExecuteAsync(
        string sql,
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure,
        int connectionTimeout = 30)
    {
        SqlConnection conn = GetConnection();

        return await conn.ExecuteAsync(
            sql,
            param?.Items,
            SqlTransactionInstance,
            connectionTimeout,
            commandType);
    }

    /// <summary>
    /// This goes through the object returned by GetInstance() rather than through this instance,
    /// with StoredProcedure passed explicitly.
    /// </summary>
    public override Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(
        string sql,
        Func<TFirst, TSecond, TReturn> map,
        string splitOn = "Id")
    {
        return GetInstance().QueryAsync<TFirst, TSecond, TReturn>(
            sql,
            map,
            splitOn,
            CommandType.StoredProcedure);
    }

    public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(
        string sql,
        Func<TFirst, TSecond, TReturn> map,
        string splitOn = "Id",
        CommandType commandType = CommandType.StoredProcedure)
    {
        SqlConnection conn = GetConnection();

        // With buffered true, all rows are mapped into a list before the task completes, so
        // nothing more is read from the connection afterwards.
        return await conn.QueryAsync<TFirst, TSecond, TReturn>(
            sql,
            map,
            splitOn: splitOn,
            param: null,
            transaction: SqlTransactionInstance,
            buffered: true,
            commandTimeout: _dbConnection.ConnectionTimeout,
            commandType: commandType);
    }

    public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(
        string sql,
        Func<TFirst, TSecond, TReturn> map,
        string splitOn = "Id",
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure)
    {
        SqlConnection conn = GetConnection();

        return await conn.QueryAsync<TFirst, TSecond, TReturn>(
            sql,
            map,
            splitOn: splitOn,
            param: param?.Items,
            transaction: SqlTransactionInstance,
            buffered: true,
            commandTimeout: _dbConnection.ConnectionTimeout,
            commandType: commandType);
    }

    /// <summary>
    /// Each row is cut into four objects at columns named splitOn and combined by map. The
    /// parameters are sent and the transaction is joined as in the other overloads.
    /// </summary>
    public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TFour, TReturn>(
        string sql,
        Func<TFirst, TSecond, TThird, TFour, TReturn> map,
        string splitOn = "Id",
        IParametersQueryStrategy param = null,
        CommandType commandType = CommandType.StoredProcedure)
    {
        SqlConnection conn = GetConnection();

        return await conn.QueryAsync<TFirst, TSecond, TThird, TFour, TReturn>(
            sql,
            map,
            splitOn: splitOn,
            param: param?.Items,
            transaction: SqlTransactionInstance,
            buffered: true,
            commandTimeout: _dbConnection.ConnectionTimeout,
            commandType: commandType);
    }
}
