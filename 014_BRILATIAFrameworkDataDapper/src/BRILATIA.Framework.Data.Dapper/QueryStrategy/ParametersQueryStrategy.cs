/*
 * Collects named parameters for a Dapper command in one DynamicParameters instance, exposed as
 * Items. Each Add returns this so calls can be chained, and the constructors start the collection
 * with one entry. Output parameters declared with a DbType and direction are read back with Get
 * after the command runs.
 */
using Dapper;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using System.Data;

namespace BRILATIA.Framework.Data.Dapper.QueryStrategy
{
    public class ParametersQueryStrategy : IParametersQueryStrategy
    {
        public DynamicParameters Items { get; private set; }

        public ParametersQueryStrategy()
        {
            Items = new DynamicParameters();
        }

        public ParametersQueryStrategy(string nombre, object valorObject)
        {
            Items = new DynamicParameters();
            Add(nombre, valorObject);
        }

        public ParametersQueryStrategy(string nombre, DbType dbType, ParameterDirection parameterDirection, int? size = null)
        {
            Items = new DynamicParameters();
            Add(nombre, dbType, parameterDirection, size);
        }

        /// <summary>
        /// The DataTable is sent as a table-valued parameter, so its columns must match the table
        /// type the procedure expects.
        /// </summary>
        public IParametersQueryStrategy Add(string nombre, DataTable valorDataTable)
        {
            Items.Add(nombre, valorDataTable.AsTableValuedParameter());
            return this;
        }

        /// <summary>
        /// Declares a parameter with no value, for output or return values; size caps the length of
        /// variable-length output such as strings.
        /// </summary>
        public IParametersQueryStrategy Add(string nombre, DbType dbTypes, ParameterDirection parameterDirection, int? size = null)
        {
            Items.Add(nombre, dbType: dbTypes, direction: parameterDirection, size: size);
            return this;
        }

        public IParametersQueryStrategy Add(string nombre, object valorObject)
        {
            Items.Add(nombre, valorObject);
            return this;
        }
        public T Get<T>(string name)
        {
            return Items.Get<T>(name);
        }
    }
}
