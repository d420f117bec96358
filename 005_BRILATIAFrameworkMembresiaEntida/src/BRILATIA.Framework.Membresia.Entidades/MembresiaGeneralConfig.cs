/*
 * Builds the membership settings from an IConfiguration, reading each value under the
 * BRILATIA:Membresia section and falling back to a fixed default when the key is missing or empty.
 * Build is the entry point. The three private ObtenerValor overloads do the lookup and parsing for
 * each key, and the compiler picks one by the type of the default argument.
 */
using BRILATIA.Framework.Membresia.Entidades.Interfaces;
using Microsoft.Extensions.Configuration;

namespace BRILATIA.Framework.Membresia.Entidades
{
    public class MembresiaGeneralConfig : IMembresiaGeneralConfig
    {
        public string ConnectionString { get; set; }
        public bool PermitirEmailDuplicado { get; set; }
        public int ResetPasswordTiempoLimite { get; set; }
        public int PasswordCantidadIntentos { get; set; }
        public int PasswordVentanaDeIntentos { get; set; }
        public int PasswordLongitudMinima { get; set; }
        public int PasswordLongitudMaxima { get; set; }
        public string PasswordExpresionRegular { get; set; }
        public int PasswordCaracteresNoAlfanumericosMinimo { get; set; }
        public bool UsuarioUltimaModificacionObligatorio { get; set; }

        /// <summary>
        /// ConnectionString is not read here and stays null on the returned object. Example: with
        /// no PasswordCantidadIntentos key the result holds 3, and with the key set to "5" it holds
        /// 5.
        /// </summary>
        public static IMembresiaGeneralConfig Build(IConfiguration configuration)
        {
            return new MembresiaGeneralConfig
            {
                PermitirEmailDuplicado = ObtenerValor(configuration,"BRILATIA:Membresia:PermitirEmailDuplicado",false),
                ResetPasswordTiempoLimite = ObtenerValor(configuration, "BRILATIA:Membresia:ResetPasswordTiempoLimite", 60),
                PasswordCantidadIntentos = ObtenerValor(configuration,"BRILATIA:Membresia:PasswordCantidadIntentos",3),
                PasswordVentanaDeIntentos = ObtenerValor(configuration, "BRILATIA:Membresia:PasswordVentanaDeIntentos", 10),
                PasswordLongitudMinima = ObtenerValor(configuration, "BRILATIA:Membresia:PasswordLongitudMinima", 8),
                PasswordLongitudMaxima = ObtenerValor(configuration, "BRILATIA:Membresia:PasswordLongitudMaxima", 20),
                PasswordExpresionRegular = ObtenerValor(configuration, "BRILATIA:Membresia:PasswordExpresionRegular", string.Empty),
                PasswordCaracteresNoAlfanumericosMinimo = ObtenerValor(configuration,"BRILATIA:Membresia:PasswordCaracteresNoAlfanumericosMinimo",0),
                UsuarioUltimaModificacionObligatorio = ObtenerValor(configuration,"BRILATIA:Membresia:UsuarioUltimaModificacionObligatorio",true)
            };           
        }

        /// <summary>
        /// bool.Parse accepts only "true" or "false", in any letter case, so a value such as "1" or
        /// "yes" throws FormatException instead of falling back to the default.
        /// </summary>
        private static bool ObtenerValor(IConfiguration configuration,string key,bool defaultValue)
        {
            string ret = configuration[key];

            if (!string.IsNullOrEmpty(ret))
                return bool.Parse(ret);

            return defaultValue;

        }
        /// <summary>
        /// A non-numeric value throws FormatException and one outside the int range throws
        /// OverflowException. Only a null or empty value yields the default.
        /// </summary>
        private static int ObtenerValor(IConfiguration configuration, string key, int defaultValue)
        {
            string ret = configuration[key];

            if (!string.IsNullOrEmpty(ret))
                return int.Parse(ret);

            return defaultValue;
        }
        /// <summary>
        /// An empty configured value also returns the default, so for PasswordExpresionRegular a
        /// missing key and an empty one both give string.Empty.
        /// </summary>
        private static string ObtenerValor(IConfiguration configuration, string key, string defaultValue)
        {
            string ret = configuration[key];

            if (!string.IsNullOrEmpty(ret))
                return ret;

            return defaultValue;
        }

    }
}
