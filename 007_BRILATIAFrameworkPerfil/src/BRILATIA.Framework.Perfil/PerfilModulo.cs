/*
 * Registers the profile components with Autofac. It registers a Dapper data module keyed by a
 * fixed name and given the configured connection string. It registers every type in this assembly
 * whose name ends in Repository under its interfaces, and PerfilManager as IPerfilManager with
 * Config set from this module. Each repository receives the keyed connection and query strategy
 * when activated. Repositories and the manager are shared per lifetime scope.
 */
using Autofac;
using BRILATIA.Framework.Data.Dapper;
using BRILATIA.Framework.Data.Dapper.Interfaces;
using BRILATIA.Framework.Perfil.Datos.Repositorios;
using BRILATIA.Framework.Perfil.Entidades.Interfaces;
using BRILATIA.Framework.Perfil.Interfaces;
using System.Data;
using System.Reflection;

namespace BRILATIA.Framework.Perfil
{
    public class PerfilModulo : Autofac.Module
    {
        private const string KEYNAME_DI_BRILATIA_PERFIL = "brilatia-perfil";
        public IPerfilGeneralConfig PerfilGeneralConfig { get; set; }

        /// <summary>
        /// PerfilGeneralConfig must be set before the module loads, or reading its ConnectionString
        /// throws.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule(
                new DataDapperAutofacModule()
                {
                    ConnectionString = PerfilGeneralConfig.ConnectionString,
                    KeyName = KEYNAME_DI_BRILATIA_PERFIL
                });

            builder
                .RegisterAssemblyTypes(typeof(PropiedadRepository).GetTypeInfo().Assembly)
                .Where(t => t.Name.EndsWith("Repository"))
                .AsImplementedInterfaces()
                .OnActivating(e =>
                {
                    // These named resolutions find the registrations only because the same key is
                    // given to the data module as KeyName.
                    var dbConnection = e.Context.ResolveNamed<IDbConnection>(KEYNAME_DI_BRILATIA_PERFIL);
                    var queryStrategy = e.Context.ResolveNamed<IQueryStrategy>(KEYNAME_DI_BRILATIA_PERFIL);
                    // The cast requires every type matched by the Repository name filter to derive
                    // from BaseRepositoryPerfil; any matched type that does not would throw here
                    // on activation.
                    var retorno = (BaseRepositoryPerfil)e.Instance;
                    retorno.DbConnection = dbConnection;
                    retorno.QueryStrategy = queryStrategy;
                }).InstancePerLifetimeScope();

            builder
                 .RegisterType<PerfilManager>()
                 .As<IPerfilManager>()
                 .WithProperty("Config", this.PerfilGeneralConfig)
                 .InstancePerLifetimeScope();
        }
    }
}
