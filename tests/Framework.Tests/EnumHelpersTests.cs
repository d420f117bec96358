/*
 * Checks the enum and lookup helpers of the core and API entity libraries. It covers descriptions
 * from enum values, values from descriptions, keyed lookups for notification filters, states and
 * platforms, the content-type and extension tables, and the validity rule of a notification
 * action. Each lookup is tried on known keys and on unknown or null keys, which pins its fallback:
 * 0, empty strings, null or an ArgumentException.
 */
using System;
using BRILATIA.Melvanix.Core.Entities;
using BRILATIA.Melvanix.Core.Entities.Enums;
using RennoVik.Api.Internal.Entities.Enums;
using RennoVik.Api.Internal.Entities.Extensions;
using RennoVik.Core.Entities.Enums;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Notification.Enums;
using Xunit;

namespace Framework.Tests
{
    public class EnumHelpersTests
    {
        [Fact]
        public void Descripcion_de_un_enum_o_su_nombre()
        {
            Assert.Equal("D.N.I.", EnumHelper.GetDescription(DocumentTypeEnum.DNI));
            Assert.Equal("Cloaca", ClaimTypeEnum.TEC_CLOACA.ObtenerDescripcion());
            // Cast 0 is Kilobyte, the only member; it has no description, so its name comes back.
            Assert.Equal("Kilobyte", ((FileSizeProbe)0).ObtenerDescripcion());
        }

        [Theory]
        [InlineData("Android", OperatingSystemEnum.ANDROID)]
        [InlineData("iOS", OperatingSystemEnum.IOS)]
        public void Valor_desde_la_descripcion(string description, OperatingSystemEnum expected)
        {
            Assert.Equal(expected, EnumHelper.GetValueFromDescription<OperatingSystemEnum>(description));
            // The static helper and the string extension must agree on every description.
            Assert.Equal(expected, description.GetValueFromDescription<OperatingSystemEnum>());
        }

        [Fact]
        public void Valor_desde_el_nombre_si_no_hay_descripcion_y_desconocido_lanza()
        {
            Assert.Equal(FileSizeProbe.Kilobyte, EnumHelper.GetValueFromDescription<FileSizeProbe>("Kilobyte"));
            // An unknown description throws ArgumentException, in both forms, instead of returning
            // a default.
            Assert.Throws<ArgumentException>(() => EnumHelper.GetValueFromDescription<OperatingSystemEnum>("Windows"));
            Assert.Throws<ArgumentException>(() => "Windows".GetValueFromDescription<OperatingSystemEnum>());
        }

        [Theory]
        [InlineData("todos", 1)]
        [InlineData("NotificacionFiltroTipo02UsuariosParticulares", 2)]
        [InlineData("NotificacionFiltroTipo03UsuariosEspecificos", 3)]
        [InlineData("NotificacionFiltroTipo04Login", 4)]
        [InlineData("NotificacionFiltroTipo05UnidadesAsociadas", 5)]
        [InlineData("NotificacionFiltroTipo06UnidadesLocalidadBarrioZona", 6)]
        [InlineData("otro", 0)]
        [InlineData(null, 0)]
        public void FilterTypeGetId_por_clave_del_filtro(string key, int expected)
        {
            Assert.Equal(expected, FilterTypeDetailEnum.FilterTypeGetId(key));
        }

        [Theory]
        [InlineData("pending", "edit", "pending", "gray-inverse")]
        [InlineData("released", "rocket", "released", "blue-inverse")]
        [InlineData("expired", "close-circle", "expired", "red-inverse")]
        [InlineData("otro", "", "", "")]
        [InlineData(null, "", "", "")]
        public void Estado_de_notificacion_icono_descripcion_y_color(string key, string icon, string description, string color)
        {
            // An unknown or null key yields empty strings for icon, description and color instead
            // of throwing.
            Assert.Equal(icon, NotificationStateTypeDetailEnum.DescriptionIconNotificationGet(key));
            Assert.Equal(description, NotificationStateTypeDetailEnum.DescriptionNotificationStateTypeGet(key));
            Assert.Equal(color, NotificationStateTypeDetailEnum.ColorIconNotificationGet(key));
        }

        [Theory]
        [InlineData(PlatformEnum.WEB, "WEB")]
        [InlineData(PlatformEnum.APP, "APP")]
        [InlineData(null, "")]
        public void Plataforma_de_la_notificacion(PlatformEnum? platform, string expected)
        {
            // A null platform gives an empty string.
            Assert.Equal(expected, PlatformTypeDetailEnum.DescriptionPlatformTypeGet(platform));
        }

        [Theory]
        [InlineData("application/pdf", "pdf", "file-pdf")]
        [InlineData("image/jpg", "jpg", "file-jpg")]
        [InlineData("image/jpeg", "jpeg", "file-jpg")]
        [InlineData("text/plain", "txt", "file-text")]
        public void FileExtensionEnum_ida_y_vuelta(string contentType, string extension, string icon)
        {
            // Both jpg and jpeg map to the file-jpg icon, yet each extension maps back to its own
            // content type, so the round trip keeps the original.
            Assert.Equal(extension, FileExtensionEnum.GetExtension(contentType));
            Assert.Equal(icon, FileExtensionEnum.GetIconFile(extension));
            Assert.Equal(contentType, FileExtensionEnum.GetContentType(extension));
        }

        [Theory]
        [InlineData("image/jpg", 8)]
        [InlineData("image/webp", 13)]
        [InlineData(null, null)]
        public void FileExtensionEnum_codigo_por_tipo(string contentType, int? expected)
        {
            // A null content type gives a null code instead of throwing.
            Assert.Equal(expected, FileExtensionEnum.GetCodeType(contentType));
        }

        [Fact]
        public void FileExtensionEnum_tipo_desconocido_lanza()
        {
            Assert.Throws<ArgumentException>(() => FileExtensionEnum.GetExtension("audio/mp3"));
            // A PDF has an extension but no code, so the code table covers fewer types than the
            // extension table.
            Assert.Throws<ArgumentException>(() => FileExtensionEnum.GetCodeType("application/pdf"));
        }

        [Theory]
        [InlineData(2, true, null, false)]
        [InlineData(3, true, null, false)]
        [InlineData(2, true, "https://x", true)]
        [InlineData(1, true, null, true)]
        [InlineData(2, false, null, true)]
        public void NotificacionAccion_con_enlace_o_unidad_exige_metadata(int tipo, bool tieneAccion, string metadata, bool expected)
        {
            // Types 2 and 3 with an action need metadata: without it they are invalid, and any
            // non-null metadata makes them valid. Type 1, or an action flag that is false, is
            // valid without metadata.
            var accion = new NotificacionAccion { NotificacionId = 5, NotificacionAccionTipoId = tipo, TieneAccion = tieneAccion, Metadata = metadata };

            Assert.Equal(expected, accion.IsValid);
        }

        /// <summary>
        /// A local enum with no description attribute, used to reach the name fallback in both
        /// directions.
        /// </summary>
        public enum FileSizeProbe { Kilobyte }
    }
}
