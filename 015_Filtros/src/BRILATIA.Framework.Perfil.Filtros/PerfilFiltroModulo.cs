/*
 * Autofac module that registers the base profile module with the same configuration, then
 * PerfilFiltroManager as IPerfilFiltroManager, new per resolution, with Config set by property
 * injection.
 */
using Autofac;
using BRILATIA.Framework.Perfil.Entidades.Interfaces;
using BRILATIA.Framework.Perfil.Filtros.Interfaces;

namespace BRILATIA.Framework.Perfil.Filtros
{
    public class PerfilFiltroModulo : Module
    {
        public IPerfilGeneralConfig PerfilGeneralConfig { get; set; }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule(new PerfilModulo
            {
                PerfilGeneralConfig = PerfilGeneralConfig
            });

            builder.RegisterType<PerfilFiltroManager>()
                .As<IPerfilFiltroManager>()
                .WithProperty("Config", PerfilGeneralConfig)
                .InstancePerDependency();
        }
    }
}
