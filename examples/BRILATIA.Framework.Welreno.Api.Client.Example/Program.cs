using Autofac;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Welreno.Api.Client;
using Welreno.Api.Client.Interfaces;

namespace Welreno.Api.Client.Example
{
    /// <summary>
    /// Lista las noticias de una sección con el cliente de Welreno armado por su módulo de Autofac.
    /// Uso: dotnet run -- [seccionId] [cantidad]  (la URL sale de appsettings.json, WelrenoApi:Url)
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            IConfiguration config = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();

            int seccionId = args.Length > 0 ? int.Parse(args[0]) : config.GetValue<int>("WelrenoApi:SeccionId");
            int cantidad = args.Length > 1 ? int.Parse(args[1]) : config.GetValue<int>("WelrenoApi:Cantidad");

            var builder = new ContainerBuilder();
            builder.RegisterModule(new WelrenoApiClientAutofacModule
            {
                Configuration = new WelrenoApiClientConfiguration { Url = config["WelrenoApi:Url"] }
            });
            // Lo que el módulo espera del programa que lo usa: el logger y la fábrica de HttpClient
            builder.RegisterInstance(new LoggerConfiguration().WriteTo.Console().CreateLogger()).As<ILogger>();
            builder.RegisterInstance(new ServiceCollection().AddHttpClient().BuildServiceProvider()
                .GetRequiredService<IHttpClientFactory>());

            using var container = builder.Build();
            var client = container.Resolve<IWelrenoApiClient>();

            var articulos = await client.GetArticlesFromSectionAsync(seccionId, cantidad);
            if (articulos == null)
            {
                Console.WriteLine($"La sección {seccionId} no devolvió noticias.");
                return 1;
            }

            Console.WriteLine($"Sección {seccionId}: {articulos.Count} noticias ({config["WelrenoApi:Url"]})");
            foreach (var a in articulos)
            {
                Console.WriteLine($"- [{a.ArticleId}] {a.DateFormatted} | {a.Lead}: {a.Title}");
                Console.WriteLine($"    {a.Subtitle}");
                Console.WriteLine($"    {a.Link}");
            }
            return 0;
        }
    }
}
