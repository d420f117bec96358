/*
 * Data models and constants for the app's domain. They cover news articles and service status,
 * bank and card payment data, the shopping cart, push actions, consumption and payments, invoices,
 * mobile version info, claims, OAuth tokens, and shared colors and strings. Almost every class is
 * a mutable property bag with no shared state and no required call order. The only logic is in the
 * computed flags on ArticleModel and in ClaimFormalityModel.SuccesMessageResult, which picks a
 * confirmation text from the claim's Motive code. The Account and Common namespaces are each
 * opened twice, so their types are split across this file.
 */
using System.Collections.Generic;
using RennoVik.Core.Entities.Enums;
using RennoVik.Core.Entities;
using System;
using RennoVik.Api.Internal.Entities.Enums;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.Json.Serialization;
using RennoVik.App.Domain.Account.Enums;

namespace RennoVik.App.Domain
{
  public class ArticleModel
  {
    public int ArticleId { get; set; }
    public string Lead { get; set; }
    public string Title { get; set; }
    public string Subtitle { get; set; }
    public string Content { get; set; }
    public string Date { get; set; }
    public string DateIso { get; set; }
    public string DateFormatted { get; set; }
    public string Link { get; set; }
    /// <summary>
    /// Each Show flag is true only when its string is non-null and non-empty, so a value of only
    /// spaces still counts as present and is shown.
    /// </summary>
    public bool ShowLead => !string.IsNullOrEmpty(Lead);
    public bool ShowSubtitle => !string.IsNullOrEmpty(Subtitle);
    public bool ShowDateFormatted => !string.IsNullOrEmpty(DateFormatted);
  }
}

namespace RennoVik.App.Domain
{
  /// <summary>
  /// Both lists have no initializer and stay null until assigned, so readers must allow for null as
  /// well as empty.
  /// </summary>
  public class ServiceStatusModel
  {
    public List<ArticleModel> LastMoment { get; set; }
    public List<ArticleModel> ScheduledOutages { get; set; }
  }
}


namespace RennoVik.App.Domain.UnitPreferences
{
  /// <summary>
  /// The nullable numeric fields let "not entered" differ from zero. DocumentType and PhoneType are
  /// non-nullable enums, so they default to their zero member when unset.
  /// </summary>
  public class BankAccountModel
  {
    public string Bank { get; set; }
    public int? CBU { get; set; }
    public string SurName { get; set; }
    public string Name { get; set; }
    public DocumentTypeEnum DocumentType { get; set; }
    public string DocumentTypeDescription { get; set; }
    public int? DocumentNumber { get; set; }
    public int? AreaCode { get; set; }
    public int? PhoneNumber { get; set; }
    public PhoneTypeEnum PhoneType { get; set; }
    public string PhoneTypeDescription { get; set; }
  }

  /// <summary>
  /// Holds the same holder and contact fields as BankAccountModel, but keeps the card number as a
  /// string rather than a number.
  /// </summary>
  public class CreditCardModel
  {
    public string CreditCard { get; set; }
    public string CreditCardNumber { get; set; }
    public string SurName { get; set; }
    public string Name { get; set; }
    public DocumentTypeEnum DocumentType { get; set; }
    public string DocumentTypeDescription { get; set; }
    public int? DocumentNumber { get; set; }
    public int? AreaCode { get; set; }
    public int? PhoneNumber { get; set; }
    public PhoneTypeEnum PhoneType { get; set; }
    public string PhoneTypeDescription { get; set; }
  }
}

namespace RennoVik.App.Domain.ShoppingCart
{
  /// <summary>
  /// Total, TotalFormatted and Count are set on their own, and nothing here keeps them in step with
  /// Items.
  /// </summary>
  public class ShoppingCartModel
  {
    public List<ShopCartItem> Items { get; set; }
    public decimal Total { get; set; }
    public string TotalFormatted { get; set; }
    public int Count { get; set; }
    public int TransactionId { get; set; }
  }
}

namespace RennoVik.App.Domain.Notifications
{
  public class PushAction
  {
    public string Filtro { get; set; }
    public string NotificacionId { get; set; }
    public string Descripcion { get; set; }
  }
}

namespace RennoVik.App.Domain.MyUnits
{
  public class ConsumptionModel
  {
    public decimal TotalConsumption { get; set; }
    public string Period { get; set; }
  }
  /// <summary>
  /// Each date or amount comes as a nullable raw value plus a preformatted string, and nothing here
  /// keeps the two in step.
  /// </summary>
  public class PaymentModel
  {
    public string InvoiceIdentifier { get; set; }
    public string LastPaymentFormated { get; set; }
    public DateTime? LastPayment { get; set; }
    public double? HistoricValue { get; set; }
    public string HistoricValuelFormatted { get; set; }
    public DateTime? DueDate { get; set; }
    public string DueDateFormated { get; set; }
    public string Period { get; set; }
    public string Status { get; set; }
  }
}

namespace RennoVik.App.Domain.Invoice
{
  public class DebtBalanceResponseModel
  {
    public decimal Total { get; set; }
    public string InvoiceNumber { get; set; }
    public string InvoiceType { get; set; }
    public string InvoicePrefix { get; set; }
    public string InvoiceFormatted { get; set; }
    public string TotalFormatted { get; set; }
  }

  public class InvoiceComplete
  {
    public string FormattedDueDate { get; set; }
    public string FormattedAmount { get; set; }
    public bool HaveAutomaticDebit { get; set; }
  }
}

namespace RennoVik.App.Domain.Configuration
{
  public class MobileConfig
  {
    public string AndroidLastVersion { get; set; }
    public string iOSLastVersion { get; set; }
  }
}

namespace RennoVik.App.Domain.Account
{
  /// <summary>
  /// The values are set explicitly, so declaration order does not match numeric order.
  /// default(AppleSignInCredentialState) is 0, which is Authorized, not Unknown.
  /// </summary>
  public enum AppleSignInCredentialState
  {
    /// <summary>
    /// An unknown state.
    /// </summary>
    Unknown = 3,

    /// <summary>
    /// The Apple ID credential is valid.
    /// </summary>
    Authorized = 0,

    Revoked = 1,  // A user has revoked access to the specified Apple ID credential.
    NotFound = 2, // An Apple ID credential was not found for the specified user.
  }
}

namespace RennoVik.App.Domain.Common
{
  /// <summary>
  /// The button colors are hex strings, while the toast colors are System.Drawing.Color values.
  /// FromArgb with three arguments gives full opacity. The toast fields are static rather than
  /// const because Color is not a compile-time constant type.
  /// </summary>
  public static class Colors
  {
    public const string EnabledButton = "#00aa48";
    public const string DisabledButton = "#332196F3";
    public static Color AlertToast = Color.FromArgb(238, 28, 37);
    public static Color SuccessToast = Color.FromArgb(119, 184, 68);
    public static Color WarningToast = Color.FromArgb(255, 241, 184);
  }

  public class GenericItem
  {
    public int Id { get; set; }
    public string Description { get; set; }
  }

  public class GenericMessage
  {
  }

  /// <summary>
  /// Both constructors only forward to Exception, so the type exists so callers can catch this case
  /// separately.
  /// </summary>
  public class NotFoundException : Exception
  {
    public NotFoundException() : base()
    {
    }

    public NotFoundException(string message) : base(message)
    {
    }
  }

  public class UserConfig
  {
    public bool IsTouchIdEnabled { get; set; }
  }
}

namespace RennoVik.App.Domain.Claims
{
  public class ClaimContainerModel
  {
    public List<ClaimModel> PublicClaims { get; set; }
    public List<ClaimModel> UnitClaims { get; set; }
  }
  /// <summary>
  /// Adds a location and image list to the fields inherited from ClaimModel.
  /// </summary>
  public class ClaimExtendedModel : ClaimModel
  {
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public List<string> Images { get; set; }
  }
  /// <summary>
  /// Groups formality items under one claim type. Items is an ObservableCollection, so bound views
  /// can react when items are added or removed.
  /// </summary>
  public class ClaimFormalityGroupModel
  {
    public string Type { get; set; }
    public string ClaimTypeDescription { get; set; }
    public ClaimTypeEnum ClaimType { get; set; }
    public ObservableCollection<ClaimFormalityModel> Items { get; set; }
  }
  public class ClaimFormalityModel
  {
    public string Type { get; set; }
    public string Motive { get; set; }
    public string UrgencyLevel { get; set; }
    public string Description { get; set; }
    public ClaimTypeEnum ClaimType { get; set; }
    public string ClaimTypeDescription { get; set; }
    public long? Number { get; set; }

    /// <summary>
    /// Computed on every read and never stored. It returns an empty string while Number is null.
    /// Otherwise it starts from a generic text that includes the number, and replaces it for known
    /// Motive codes. 1000 and 1001 give 24 hs, 1002 and 1003 give 12 hs, 1101 and 1102 give 48 hs,
    /// and 0201 and 0202 give a phone message without the number. For example, Number 57 with
    /// Motive "1002" yields the 12 hs text with 57 in it.
    /// </summary>
    public string SuccesMessageResult
    {
      get
      {
        if (Number != null)
        {
          var message = $"Su número de reclamo es {Number} y será atendido en la brevedad posible.";

          // Motive is matched as an exact string, so "201" does not match "0201". A null or
          // unlisted Motive falls through to the generic text.
          switch (Motive)
          {

            case "1000":
              message = $"Su número de reclamo es {Number} y será atendido en un plazo máximo de 24 hs.";
              break;
            case "1001":
              message = $"Su número de reclamo es {Number} y será atendido en un plazo máximo de 24 hs.";
              break;
            case "1002":
              message = $"Su número de reclamo es {Number} y será atendido en un plazo máximo de 12 hs.";
              break;
            case "1003":
              message = $"Su número de reclamo es {Number} y será atendido en un plazo máximo de 12 hs.";
              break;
            case "1101":
              message = $"Su número de reclamo es {Number} y será atendido en un plazo máximo de 48 hs.";
              break;
            case "1102":
              message = $"Su número de reclamo es {Number} y será atendido en un plazo máximo de 48 hs.";
              break;
            // The phone number here is a literal with the same text as
            // PhonesNumbers.PhoneNumberSpaced, so changing that constant does not change this
            // message.
            case "0201":
              message = $"Si Ud. desea solicitar su factura, debe llamar al 0810 555 0100";
              break;
            case "0202":
              message = $"Si Ud. desea solicitar su factura, debe llamar al 0810 555 0100";
              break;
            default:
              break;
          }

          return message;
        }
        return string.Empty;
      }
    }
  }

  public class ClaimModel
  {
    public long Number { get; set; }
    public string Date { get; set; }
    public string Motive { get; set; }
    public string Type { get; set; }
    public string Description { get; set; }
    public string UrgencyLevel { get; set; }
  }

  public class ClaimRequestModel
  {
    public long Unit { get; set; }
    public string Motive { get; set; }
    public string UrgencyLevel { get; set; }
  }

  public class ClaimResponseModel
  {
    public long Unit { get; set; }
    public long Number { get; set; }
    public string Type { get; set; }
    public bool IsNew { get; set; }
    public string Distribution { get; set; }
  }

  public class PublicClaimDetailRequestModel
  {
    public int ClaimNumber { get; set; }
    public string ClaimType { get; set; }
    public string UserId { get; set; }
    public string UserName { get; set; }
  }

  /// <summary>
  /// Inherits SuccesMessageResult, so public claims get the same Motive-based confirmation text
  /// once Number is set.
  /// </summary>
  public class PublicClaimFormalityModel : ClaimFormalityModel
  {
    public string Latitud { get; set; }
    public string Longitud { get; set; }
    public string Comentarios { get; set; }
    public string Urgencia { get; set; }
    public string UsuarioId { get; set; }
    public string NombreUsuario { get; set; }
    public List<ImagenBase64Model> Imagenes { get; set; }
  }

  public class PublicClaimModel
  {
    public int UsuarioId { get; set; }
    public string NombreUsuario { get; set; }
    public string Comentario { get; set; }
    public string Motivo { get; set; }
    public string MotivoDescripcion { get; set; }
    public string Estado { get; set; }
    public int Unidad { get; set; }
    public string Latitud { get; set; }
    public string Longitud { get; set; }
    public List<ImagenBase64Model> Imagenes { get; set; }
    public List<string> ImagenesUrl { get; set; }
  }

  public class ImagenBase64Model
  {
    public string ImageBase64 { get; set; }
  }
}

namespace RennoVik.App.Domain.Account
{
  /// <summary>
  /// The JsonPropertyName attributes map the snake_case fields of an OAuth 2.0 token response when
  /// using System.Text.Json. ExpiresAt has no attribute, so it is read and written under its own
  /// name and is not filled from the response.
  /// </summary>
  public class TokenModel
  {
    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; }

    /// <summary>
    /// Per the OAuth 2.0 response format, expires_in is a lifetime in seconds, not an absolute
    /// time.
    /// </summary>
    [JsonPropertyName("expires_in")]
    public long ExpiresIn { get; set; }

    [JsonPropertyName("token_type")]
    public string TokenType { get; set; }

    [JsonPropertyName("refresh_token")]
    public string RefreshToken { get; set; }

    [JsonPropertyName("scope")]
    public string Scope { get; set; }

    public DateTime ExpiresAt { get; set; }

    [JsonPropertyName("id_token")]
    public string IdToken { get; set; }
  }
}

namespace RennoVik.App.Domain.Account.Enums
{
  /// <summary>
  /// Both enums are backed by short, so stored or sent numeric values must fit that type.
  /// </summary>
  public enum AuthenticateTypeEnum : short
  {
    APP = 0,
    USER = 1
  }
  public enum LoginStateEnum : short
  {
    NotLogged = 0,
    AnonymousLogged = 1,
    Logged = 2
  }
}

namespace RennoVik.App.Domain.Common
{
  /// <summary>
  /// These are the standard OAuth 2.0 grant_type values for refresh, client-credentials and
  /// password requests.
  /// </summary>
  public static class GrantType
  {
    public const string RefreshToken = "refresh_token";
    public const string ClientCredentials = "client_credentials";
    public const string Password = "password";
  }

  public static class MediaType
  {
    public const string ImageDefault = "image/jpeg";
  }

  /// <summary>
  /// The first three values are payment outcome strings. External holds a field name, not an
  /// outcome.
  /// </summary>
  public static class PaymentStatus
  {
    public const string PayoutApproved = "PagoAprobado";
    public const string PayoutRejected = "PagoRechazado";
    public const string PayoutPending = "PagoPendiente";
    public const string External = "external_reference";

  }

  /// <summary>
  /// The same number in two forms: digits only, and spaced for display.
  /// </summary>
  public static class PhonesNumbers
  {
    public const string PhoneNumber = "08105550100";
    public const string PhoneNumberSpaced = "0810 555 0100";

  }
}
