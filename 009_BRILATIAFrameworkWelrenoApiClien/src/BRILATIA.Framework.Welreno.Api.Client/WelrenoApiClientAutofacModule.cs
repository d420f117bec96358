/*
 * Autofac module that registers the client and its configuration. Configuration must be assigned
 * before the module is loaded, because Load registers that exact instance.
 */
using Autofac;
using Serilog;
using System.Net.Http;
using Welreno.Api.Client.Interfaces;

namespace Welreno.Api.Client
{
    public class WelrenoApiClientAutofacModule : Module
    {
        /// <summary>
        /// Configuración necesaria para el módulo
        /// </summary>
        public IWelrenoApiClientConfiguration Configuration { get; set; }

        /// <summary>
        /// Each resolve builds a new client. ILogger and IHttpClientFactory are not registered here
        /// and must come from the container.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Registramos la configuración
            builder.RegisterInstance(this.Configuration);

            // Registramos al cliente
            builder.RegisterType<WelrenoApiClient>()
                .As<IWelrenoApiClient>()
                .InstancePerDependency();
        }
    }
}
