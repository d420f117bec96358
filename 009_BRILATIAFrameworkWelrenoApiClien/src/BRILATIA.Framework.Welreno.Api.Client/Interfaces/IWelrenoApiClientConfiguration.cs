namespace Welreno.Api.Client.Interfaces
{
    /// <summary>
    /// Configuración del cliente
    /// </summary>
    public interface IWelrenoApiClientConfiguration
    {
        /// <summary>
        /// Ruta base del servicio
        /// </summary>
        string Url { get; set; }
    }
}
