/*
 * Checks that MembresiaGeneralConfig.Build reads membership and password settings from an
 * IConfiguration section and falls back to defaults when keys are absent. It also checks that
 * ResetPassword refuses an empty or null password on either side.
 */
using System;
using System.Collections.Generic;
using BRILATIA.Framework.Membresia.Entidades;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Framework.Tests
{
    public class MembresiaTests
    {
        [Fact]
        public void MembresiaGeneralConfig_toma_los_valores_por_defecto()
        {
            // An empty configuration gives every default: duplicate emails off, a reset time limit
            // of 60, 3 attempts in a window of 10, passwords 8 to 20 long with an empty pattern
            // and no non-alphanumeric minimum, and last-modification required.
            var config = MembresiaGeneralConfig.Build(new ConfigurationBuilder().Build());

            Assert.Equal((false, 60, 3, 10, 8, 20, "", 0, true),
                (config.PermitirEmailDuplicado, config.ResetPasswordTiempoLimite, config.PasswordCantidadIntentos,
                 config.PasswordVentanaDeIntentos, config.PasswordLongitudMinima, config.PasswordLongitudMaxima,
                 config.PasswordExpresionRegular, config.PasswordCaracteresNoAlfanumericosMinimo, config.UsuarioUltimaModificacionObligatorio));
        }

        [Fact]
        public void MembresiaGeneralConfig_lee_la_seccion_BRILATIA_Membresia()
        {
            // Keys are colon-separated paths, so each value sits under the nested section Build
            // reads. Every default is overridden with a different value, so a setting read from
            // the wrong key would show.
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["BRILATIA:Membresia:PermitirEmailDuplicado"] = "true",
                ["BRILATIA:Membresia:ResetPasswordTiempoLimite"] = "15",
                ["BRILATIA:Membresia:PasswordCantidadIntentos"] = "5",
                ["BRILATIA:Membresia:PasswordVentanaDeIntentos"] = "30",
                ["BRILATIA:Membresia:PasswordLongitudMinima"] = "10",
                ["BRILATIA:Membresia:PasswordLongitudMaxima"] = "64",
                ["BRILATIA:Membresia:PasswordExpresionRegular"] = "^\\w+$",
                ["BRILATIA:Membresia:PasswordCaracteresNoAlfanumericosMinimo"] = "2",
                ["BRILATIA:Membresia:UsuarioUltimaModificacionObligatorio"] = "false",
            }).Build();

            var config = MembresiaGeneralConfig.Build(configuration);

            Assert.Equal((true, 15, 5, 30, 10, 64, "^\\w+$", 2, false),
                (config.PermitirEmailDuplicado, config.ResetPasswordTiempoLimite, config.PasswordCantidadIntentos,
                 config.PasswordVentanaDeIntentos, config.PasswordLongitudMinima, config.PasswordLongitudMaxima,
                 config.PasswordExpresionRegular, config.PasswordCaracteresNoAlfanumericosMinimo, config.UsuarioUltimaModificacionObligatorio));
        }

        [Theory]
        [InlineData("", "nueva")]
        [InlineData("vieja", null)]
        public void ResetPassword_exige_ambas_contrasenas(string anterior, string nueva)
        {
            // An empty old password or a null new one both throw at construction.
            Assert.Throws<ArgumentException>(() => new ResetPassword(anterior, nueva));
        }
    }
}
