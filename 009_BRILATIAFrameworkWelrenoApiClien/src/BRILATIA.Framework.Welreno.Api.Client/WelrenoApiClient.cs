/*
 * Fetches a page of articles for one section from the remote service and turns the JSON into
 * Article objects. The constructor receives the configuration, logger and HTTP client factory,
 * which the Autofac module can supply. Each call validates its arguments, creates the named
 * client, points it at the configured Url, fills the endpoint template and issues a GET. A
 * successful response is streamed through the shared JSON options; any other status is logged and
 * yields null.
 */
using BRILATIA.Framework.Json.Converters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Welreno.Api.Client.Entities;
using Welreno.Api.Client.Interfaces;

namespace Welreno.Api.Client
{
    public class WelrenoApiClient : IWelrenoApiClient
    {
        /// <summary>
        /// Static, so all instances and calls share these serializer settings.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonSettings = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters = { new StringToInt32JsonConverter() }
        };

        private IWelrenoApiClientConfiguration _configuration;
        private ILogger _logger;

        private IHttpClientFactory _httpClientFactory;

        public WelrenoApiClient(IWelrenoApiClientConfiguration configuration, ILogger logger, IHttpClientFactory httpClientFactory)
        {
            _configuration = configuration;
            _logger = logger;
            _httpClientFactory = httpClientFactory;
        }

        public async Task<List<Article>> GetArticlesFromSectionAsync(int sectionId, int pageSize)
        {
            // A zero or negative argument is logged and then rejected with ArgumentException
            // before any request is made.
            if (sectionId <= 0)
            {
                _logger.Error($"[WelrenoApiClient] GetArticlesFromSectionAsync > SectionId is invalid > sectionId={sectionId} pageSize={pageSize}");

                throw new ArgumentException("SectionId is invalid");
            }

            if (pageSize <= 0)
            {
                _logger.Error($"[WelrenoApiClient] GetArticlesFromSectionAsync > PageSize is invalid > sectionId={sectionId} pageSize={pageSize}");

                throw new ArgumentException("PageSize is invalid");
            }

            // Obtenemos el cliente
            HttpClient client = _httpClientFactory.CreateClient(Constants.WelrenoApiClientName);
            // BaseAddress is set on every call because each client comes fresh from the factory.
            // Url must be an absolute address, or the Uri constructor throws.
            client.BaseAddress = new Uri(_configuration.Url);

            // Preparamos la llamada. Componemos la URL asignando los datos a los marcadores del endpoint
            string resourceAddress = string.Format(Constants.Endpoints.SectionArticlesEnpoint,
                sectionId, pageSize);

            // Realizamos la llamada a la Api
            var response = await client.GetAsync(resourceAddress);
            // Non-success statuses do not throw, so callers must handle a null result.
            if (response.IsSuccessStatusCode)
            {
                // The stream is disposed when the method returns, after deserialization has
                // finished.
                using var responseStream = await response.Content.ReadAsStreamAsync();

                return await JsonSerializer.DeserializeAsync<List<Article>>(responseStream, _jsonSettings);
            }

            _logger.Error($"[WelrenoApiClient] GetArticlesFromSectionAsync > sectionId={sectionId} pageSize={pageSize}");

            return null;
        }
    }
}
