/*
 * Mutable settings object implementing ICurrentConfiguration with plain auto-properties and no
 * validation, so any value, including null, is accepted.
 */
using RennoVik.App.Domain.Configuration.Interfaces;

namespace RennoVik.App.Domain.Configuration
{
  // Se lee del recurso embebido RennoVik.App.appsettings.json (Startup).
  public class CurrentConfiguration : ICurrentConfiguration
  {
    /// <summary>
    /// NotificationRegistrationService passes this value to new Uri, so it must be an absolute URI;
    /// null or a relative string makes that constructor throw.
    /// </summary>
    public string ApiUrl { get; set; }
    public string ApiVersion { get; set; }
    public string ClientId { get; set; }
    public string ClientSecret { get; set; }
    public string Scope { get; set; }
    public string Whatsapp { get; set; }
    public string Web { get; set; }
    public string Facebook { get; set; }
    public string Twitter { get; set; }
    public string Instagram { get; set; }
    public string BranchOfficesMapUrl { get; set; }
    public string iOSAppStoreName { get; set; }
    public string iOSAppStoreId { get; set; }
    public string GoogleAndroidClientId { get; set; }
    public string GoogleiOSClientId { get; set; }
    public string FacebookClientId { get; set; }
  }
}
