/*
 * Settings contract consumed by services such as NotificationRegistrationService. Every property
 * also has a setter, so code holding only the interface can overwrite values.
 */
namespace RennoVik.App.Domain.Configuration.Interfaces
{
  public interface ICurrentConfiguration
  {
    /// <summary>
    /// NotificationRegistrationService reads this only once, in its constructor; later changes do
    /// not reach its HttpClient.
    /// </summary>
    string ApiUrl { get; set; }
    string ApiVersion { get; set; }
    string ClientId { get; set; }
    string ClientSecret { get; set; }
    string Scope { get; set; }
    string Whatsapp { get; set; }
    string Web { get; set; }
    string Facebook { get; set; }
    string Twitter { get; set; }
    string Instagram { get; set; }
    string BranchOfficesMapUrl { get; set; }
    string iOSAppStoreName { get; set; }
    string iOSAppStoreId { get; set; }
    string GoogleAndroidClientId { get; set; }
    string GoogleiOSClientId { get; set; }
    string FacebookClientId { get; set; }
  }
}
