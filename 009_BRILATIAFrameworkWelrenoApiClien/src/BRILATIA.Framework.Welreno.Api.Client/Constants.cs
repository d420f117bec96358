/*
 * Holds the named HTTP client key and the route template used to fetch a section's articles.
 */
namespace Welreno.Api.Client
{
    public static class Constants
    {
        public static readonly string WelrenoApiClientName = "WelrenoApiClient";
        public static class Endpoints
        {
            /// <summary>
            /// {0} takes the section id and {1} the page size, so section 5 with size 10 gives
            /// /api/seccion/5/articulos/10.
            /// </summary>
            public static readonly string SectionArticlesEnpoint = "/api/seccion/{0}/articulos/{1}";
        }
    }
}
