/*
 * Settings contract for the membership library: a connection string, whether duplicate emails are
 * allowed, password attempt, window, length, regex and symbol rules, and whether a last-modifying
 * user id is required.
 */
namespace BRILATIA.Framework.Membresia.Entidades.Interfaces
{
    public interface IMembresiaGeneralConfig
    {
        string ConnectionString { get; set; }
        bool PermitirEmailDuplicado { get; set; }
        int ResetPasswordTiempoLimite { get; set; }
        int PasswordCantidadIntentos { get; set; }
        int PasswordVentanaDeIntentos { get; set; }
        int PasswordLongitudMinima { get; set; }
        int PasswordLongitudMaxima { get; set; }
        string PasswordExpresionRegular { get; set; }
        int PasswordCaracteresNoAlfanumericosMinimo { get; set; }
        bool UsuarioUltimaModificacionObligatorio { get; set; }

    }
}
