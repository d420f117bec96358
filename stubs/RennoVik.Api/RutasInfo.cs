// Stand-in for the utility's RennoVik API: reference data from its state (api/common/*, api/info/*,
// api/status/*, api/website/servicestatus). The terms go back as a raw string, as the app reads them.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static RennoVik.Api.ApiServer;

namespace RennoVik.Api
{
    public static class RutasInfo
    {
        public static void Mapear(WebApplication app)
        {
            app.MapGet("/api/common/phonetypes", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.TiposTelefono)));
            app.MapGet("/api/common/creditcardnetwork", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.RedesTarjeta)));
            app.MapGet("/api/info/TermsAndConditions", (HttpContext ctx) => ConEstado(ctx, e => Results.Text(e.Terminos, "text/plain; charset=utf-8")));
            app.MapGet("/api/info/outofservice", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.FueraDeServicio)));
            app.MapGet("/api/status/version", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.VersionApi)));
            app.MapGet("/api/status/mobileversion", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.VersionApp)));
            app.MapGet("/api/website/servicestatus", (HttpContext ctx) => ConEstado(ctx, e => Ok(e.EstadoServicio)));
        }
    }
}
