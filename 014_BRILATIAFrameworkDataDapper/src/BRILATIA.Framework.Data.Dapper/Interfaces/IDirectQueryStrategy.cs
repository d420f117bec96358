/*
 * Contract for running SQL through Dapper with parameters gathered in an IParametersQueryStrategy.
 * It offers commands that return an affected-row count, single-type queries, multi-mapping queries
 * over two, three or four types, and multiple result sets. Wherever a command type is accepted it
 * defaults to StoredProcedure, so sql is a procedure name unless CommandType.Text is passed. The
 * overloads differ only in which of parameters and command type they take. A call therefore binds
 * to the overload whose listed parameters it supplies without omitting defaults.
 */
using System.Data;
using Dapper;
using BRILATIA.Framework.Data.Dapper.Interfaces;

namespace BRILATIA.Framework.Data.Dapper.Interfaces;
public interface IDirectQueryStrategy
{
    void SetParameters(IQueryStrategy queryStrategy);

    /// <summary>
    /// Returns the row count Dapper reports for the command. A call with only sql and param binds
    /// here rather than to the overload with a command type.
    /// </summary>
    Task<int> ExecuteAsync(string sql,
        IParametersQueryStrategy? param = null);

    Task<int> ExecuteAsync(string sql,
        IParametersQueryStrategy? param = null,
        CommandType commandType = CommandType.StoredProcedure);

    /// <summary>
    /// A call with sql alone binds here, because C# prefers a candidate with no omitted optional
    /// parameters.
    /// </summary>
    Task<IEnumerable<T>> QueryAsync<T>(string sql);

    Task<IEnumerable<T>> QueryAsync<T>(string sql,
        CommandType commandType = CommandType.StoredProcedure);

    Task<IEnumerable<T>> QueryAsync<T>(string sql,
        IParametersQueryStrategy? param = null);

    Task<IEnumerable<T>> QueryAsync<T>(string sql,
        IParametersQueryStrategy? param = null,
        CommandType commandType = CommandType.StoredProcedure);

    /// <summary>
    /// Dapper starts the second object at the column named by splitOn, and map combines each pair
    /// into one TReturn.
    /// </summary>
    Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(
        string sql,
        Func<TFirst, TSecond, TReturn> map,
        string splitOn = "Id");

    Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(
        string sql,
        Func<TFirst, TSecond, TReturn> map,
        string splitOn = "Id",
        CommandType commandType = CommandType.StoredProcedure);

    Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(
        string sql,
        Func<TFirst, TSecond, TReturn> map,
        string splitOn = "Id",
        IParametersQueryStrategy? param = null,
        CommandType commandType = CommandType.StoredProcedure);

    /// <summary>
    /// For four types a single splitOn name is searched for at each of the three splits, so every
    /// joined part must begin with such a column.
    /// </summary>
    Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TFour, TReturn>(
        string sql,
        Func<TFirst, TSecond, TThird, TFour, TReturn> map,
        string splitOn = "Id",
        IParametersQueryStrategy? param = null,
        CommandType commandType = CommandType.StoredProcedure);

    Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TReturn>(
        string sql,
        Func<TFirst, TSecond, TThird, TReturn> map,
        string splitOn = "Id",
        CommandType commandType = CommandType.StoredProcedure);

    /// <summary>
    /// The GridReader returns result sets in the order the command produces them. It must be read
    /// while its connection stays open.
    /// </summary>
    Task<SqlMapper.GridReader> QueryMultipleAsync(string sql,
        IParametersQueryStrategy? param = null,
        CommandType commandType = CommandType.StoredProcedure);
}
