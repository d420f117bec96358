/*
 * Runs SQL text or stored procedures through Dapper and returns mapped rows, affected-row counts
 * or a multi-result reader. The QueryAsync overloads each create a new SqlConnection from the
 * shared connection string, await the query, and dispose the connection when the using block ends.
 * QueryMultipleAsync and ExecuteAsync instead run directly on the shared
 * _dbConnection/DbConnection. Shorter overloads forward to longer ones and fill in
 * CommandType.StoredProcedure, so sql is taken as a procedure name unless another command type is
 * passed. Only the Items collection of an IParametersQueryStrategy reaches Dapper, and a null
 * param sends no parameters.
 */
using Autofac;
using Dapper;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace BRILATIA.Framework.Data.Dapper.QueryStrategy
{
    public class DirectQueryStrategy : BaseQueryStrategy, IDirectQueryStrategy
    {
        #region Consulta sin parámetros
        /// <summary>
        /// Both the (sql, commandType) overload and the one that adds connectionTimeout fit this
        /// call, but C# prefers the overload that needs no default filled in. The call therefore
        /// uses the connection's timeout rather than 30.
        /// </summary>
        public override async Task<IEnumerable<T>> QueryAsync<T>(string sql)
        {
            return await QueryAsync<T>(sql, CommandType.StoredProcedure);
        }

        /// <summary>
        /// The connection's ConnectionTimeout is reused as Dapper's command timeout, so a
        /// connection string that allows 15 seconds to connect also gives the query 15 seconds.
        /// </summary>
        public override async Task<IEnumerable<T>> QueryAsync<T>(string sql, CommandType commandType = CommandType.StoredProcedure)
        {
            using (SqlConnection conn = GetConnection())
            {
                return await conn.QueryAsync<T>(sql, null, null, _dbConnection.ConnectionTimeout, commandType);
            }
        }

        /// <summary>
        /// Each call returns a new, unopened connection owned by the caller. Dapper opens a closed
        /// connection for the duration of the command and closes it again afterwards.
        /// </summary>
        private SqlConnection GetConnection()
        {
            return new SqlConnection(_dbConnection.ConnectionString);
        }

        /// <summary>
        /// The connectionTimeout value, in seconds, becomes the command timeout and overrides the
        /// connection's own value.
        /// </summary>
        public override async Task<IEnumerable<T>> QueryAsync<T>(string sql, CommandType commandType = CommandType.StoredProcedure, int connectionTimeout = 30)
        {
            using (var conn = GetConnection())
            {
                return await conn.QueryAsync<T>(sql, null, null, connectionTimeout, commandType);
            }
        }

        /// <summary>
        /// This resolves to the (sql, param, commandType) overload rather than the one with
        /// connectionTimeout, so the connection's timeout applies.
        /// </summary>
        public override async Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy param = null)
        {
            return await QueryAsync<T>(sql, param, CommandType.StoredProcedure);
        }
        public override async Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            using (var conn = GetConnection())
            {
                // When no parameter object is given, param?.Items passes null, which Dapper treats
                // as a command without parameters.
                return await conn.QueryAsync<T>(sql, param?.Items, null, DbConnection.ConnectionTimeout, commandType);
            }
        }
        public override async Task<IEnumerable<T>> QueryAsync<T>(string sql, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure, int connectionTimeout = 30)
        {
            using (var conn = GetConnection())
            {
                return await conn.QueryAsync<T>(sql, param?.Items, null, connectionTimeout, commandType);
            }
        }
        #endregion

        #region Grideador
        /// <summary>
        /// Unlike the query methods, this runs on the shared connection rather than a new one. The
        /// caller reads the result sets in the order the command produces them and disposes the
        /// GridReader.
        /// </summary>
        public override async Task<SqlMapper.GridReader> QueryMultipleAsync(string sql, int connectionTimeout, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            return await DbConnection.QueryMultipleAsync(sql, param?.Items, null, commandType: commandType, commandTimeout: connectionTimeout);
        }

        public override async Task<SqlMapper.GridReader> QueryMultipleAsync(string sql, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            // This overload takes its command timeout from the shared connection's
            // ConnectionTimeout.
            return await _dbConnection.QueryMultipleAsync(sql, param?.Items, null, commandTimeout: DbConnection.ConnectionTimeout, commandType: commandType);
        }
        #endregion
        #region Execute
        public override async Task<int> ExecuteAsync(string sql, IParametersQueryStrategy param = null)
        {
            return await ExecuteAsync(sql, param, CommandType.StoredProcedure);
        }
        /// <summary>
        /// Returns the affected-row count Dapper reports for the command, executed on the shared
        /// connection.
        /// </summary>
        public override async Task<int> ExecuteAsync(string sql, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            return await _dbConnection.ExecuteAsync(sql, param?.Items, null, commandTimeout: _dbConnection.ConnectionTimeout, commandType: commandType);
        }

        public override async Task<int> ExecuteAsync(string sql, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure, int connectionTimeout = 30)
        {
            return await DbConnection.ExecuteAsync(sql, param?.Items, null, commandTimeout: connectionTimeout, commandType: commandType);
        }
        #endregion
        #region Método query con 2, 3 ó 4 modelos para elegir la splitOn
        /// <summary>
        /// splitOn names the column where Dapper starts filling the next type. With the default
        /// "Id", columns before the second Id column fill TFirst and the rest fill TSecond, and map
        /// combines each pair into one TReturn.
        /// </summary>
        public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(string sql, System.Func<TFirst, TSecond, TReturn> map, string splitOn = "Id")
        {
            // Forwards through GetInstance() with stored procedure as the command type.
            return await GetInstance().QueryAsync<TFirst, TSecond, TReturn>(sql, map, splitOn, CommandType.StoredProcedure);
        }
        public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(string sql, System.Func<TFirst, TSecond, TReturn> map, string splitOn = "Id", CommandType commandType = CommandType.StoredProcedure)
        {
            using (var conn = GetConnection())
            {
                return await conn.QueryAsync<TFirst, TSecond, TReturn>(sql, map, splitOn: splitOn, commandTimeout: _dbConnection.ConnectionTimeout, commandType: commandType);
            }
        }

        public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TReturn>(string sql, System.Func<TFirst, TSecond, TThird, TReturn> map, string splitOn = "Id", CommandType commandType = CommandType.StoredProcedure)
        {
            using (var conn = GetConnection())
            {
                // With three types, the same splitOn is matched at each boundary; a
                // comma-separated list can name a different column for each split.
                return await conn.QueryAsync<TFirst, TSecond, TThird, TReturn>(sql, map, splitOn: splitOn, commandTimeout: _dbConnection.ConnectionTimeout, commandType: commandType);
            }
        }

        public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TReturn>(string sql, System.Func<TFirst, TSecond, TReturn> map, string splitOn = "Id", IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            using (var conn = GetConnection())
            {
                // Named arguments are needed because param and splitOn appear here in a different
                // order from Dapper's parameter list.
                return await conn.QueryAsync<TFirst, TSecond, TReturn>(sql, map, param: param?.Items, splitOn: splitOn, commandTimeout: _dbConnection.ConnectionTimeout, commandType: commandType);
            }
        }

        public override async Task<IEnumerable<TReturn>> QueryAsync<TFirst, TSecond, TThird, TFour, TReturn>(string sql, System.Func<TFirst, TSecond, TThird, TFour, TReturn> map, string splitOn = "Id", IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            using (var conn = GetConnection())
            {
                return await conn.QueryAsync<TFirst, TSecond, TThird, TFour, TReturn>(sql, map, param: param?.Items, splitOn: splitOn, commandTimeout: _dbConnection.ConnectionTimeout, commandType: commandType);
            }
        }
        #endregion

        #region Método query que acepta objetos que no sean T
        /// <summary>
        /// Returns each row as Dapper's dynamic row, typed as object, for results with no matching
        /// class. This method is not an override of the base class.
        /// </summary>
        public async Task<IEnumerable<object>> QueryAsync(string sql, IParametersQueryStrategy param = null, CommandType commandType = CommandType.StoredProcedure)
        {
            using (var conn = GetConnection())
            {
                return await conn.QueryAsync<dynamic>(sql, param?.Items, commandTimeout: _dbConnection.ConnectionTimeout, commandType: commandType);
            }
        }
        #endregion
    }
}
