/*
 * Both registrations live per lifetime scope, so within one scope the strategy and any direct
 * consumer of the named connection get the same SqlConnection.
 */
using System.Data;
using Autofac;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using BRILATIA.Framework.Data.Dapper.QueryStrategy;
using Microsoft.Data.SqlClient;

namespace BRILATIA.Framework.Data.Dapper;

/// <summary>
/// Registra, bajo <see cref="KeyName"/>, la conexión a <see cref="ConnectionString"/> y la estrategia de consultas sobre ella.
/// </summary>
public class DataDapperAutofacModule : Module
{
    public string ConnectionString { get; set; }
    public string KeyName { get; set; }

    protected override void Load(ContainerBuilder builder)
    {
        // The values are copied into locals so the lambdas capture them at Load time; changing the
        // properties afterwards has no effect.
        var connectionString = ConnectionString;
        var keyName = KeyName;

        // Autofac disposes the connection when its lifetime scope ends.
        builder
            .Register(c => new SqlConnection(connectionString))
            .Named<IDbConnection>(keyName)
            .InstancePerLifetimeScope();

        builder
            .Register(c => new DirectQueryStrategy { DbConnection = c.ResolveNamed<IDbConnection>(keyName) })
            .Named<IQueryStrategy>(keyName)
            .InstancePerLifetimeScope();
    }
}
