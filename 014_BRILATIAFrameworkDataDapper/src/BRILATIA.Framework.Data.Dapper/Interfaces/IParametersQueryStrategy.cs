/*
 * Fluent builder for Dapper DynamicParameters: each Add returns the builder for chaining, Items
 * exposes the collected parameters, and Get<T> reads a named value back.
 */
using System.Data;
using Dapper;

namespace BRILATIA.Framework.Data.Dapper.Interfaces;
public interface IParametersQueryStrategy
{
    DynamicParameters? Items { get; }
    IParametersQueryStrategy Add(string nombre, DataTable? valorDataTable);
    IParametersQueryStrategy Add(string nombre, object? valorObject);
    IParametersQueryStrategy Add(string nombre, DbType dbType, ParameterDirection parameterDirection, int? size = null);
    T? Get<T>(string name);
}
