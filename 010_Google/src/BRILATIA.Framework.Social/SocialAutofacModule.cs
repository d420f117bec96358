/*
 * Registers SocialStrategy as ISocialStrategy, and each concrete type in this assembly whose name
 * ends in Service as ISocialService, one instance per lifetime scope. The strategy therefore
 * receives all of them as an IEnumerable.
 */
using Autofac;
using BRILATIA.Framework.Social.Interfaces;
using System.Reflection;

namespace BRILATIA.Framework.Social
{
    public class SocialAutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<SocialStrategy>()
                .As<ISocialStrategy>()
                .InstancePerLifetimeScope();

            builder.RegisterAssemblyTypes(typeof(Facebook.FacebookProfileService).GetTypeInfo().Assembly)
                .Where(t => t.Name.EndsWith("Service"))
                .As<ISocialService>()
                .InstancePerLifetimeScope();
        }
    }
}
