/*
 * Defines the string constants and enums shared by the entities layer. ConstantsEnum.Pages has one
 * nested class per screen, holding the screen name and then the button names used on it. UnitTabs
 * links five lowercase tab keys to five of those screen names. ActionEnum carries the same keys in
 * its Description attributes, so a key read from an ActionEnum description can be looked up in
 * UnitTabs. The other enums give fixed integer codes, most with display text in
 * DescriptionAttribute, and TelemetryEventNameEnum supplies event names and metadata keys.
 * UnitTabs is the only state here.
 */
using System;
using System.Collections.Generic;

namespace RennoVik.Core.Entities.Enums
{
    public static class ConstantsEnum
    {
        /// <summary>
        /// In each nested class the first constant is the screen name and the BTN_ constants are
        /// button names. Button values repeat across screens: BTN_DESCARGAR_COMPROBANTE has the
        /// same text in Carrito, Deuda, MiConsumo, MisPagos and Pasarela. A button value alone
        /// therefore does not identify its screen, so it has to be paired with the screen constant.
        /// </summary>
        public static class Pages
        {
            /// <summary>
            /// Maps a lowercase tab key to a screen name: "debtbalance" gives "DEUDA" and
            /// "myinvoice" gives "MI_FACTURA". The default comparer is case-sensitive, so
            /// "DebtBalance" is not found. On a missing key the indexer throws
            /// KeyNotFoundException, while TryGetValue returns false. This is one shared instance,
            /// so any entry added or removed affects every caller in the process.
            /// </summary>
            public static Dictionary<string, string> UnitTabs = new Dictionary<string, string>
                {
                        { "myinvoice", ConstantsEnum.Pages.MiFactura.MI_FACTURA },
                        { "debtbalance", ConstantsEnum.Pages.Deuda.DEUDA },
                        { "payments", ConstantsEnum.Pages.MisPagos.MIS_PAGOS },
                        { "consumptions", ConstantsEnum.Pages.MiConsumo.MI_CONSUMO },
                        { "claims", ConstantsEnum.Pages.MisReclamos.MIS_RECLAMOS }
                };

            public static class AsociarDebitoBanco
            {
                public const string ASOCIAR_DEBITO_BANCO = "ASOCIAR_DEBITO_BANCO";
                public const string BTN_BANCO_ENVIAR_EXITO = "BTN_BANCO_ENVIAR_EXITO";
                public const string BTN_BANCO_ENVIAR_FRACASO = "BTN_BANCO_ENVIAR_FRACASO";
                public const string BTN_BANCO_ENVIAR_ERROR = "BTN_BANCO_ENVIAR_ERROR";
            }

            /// <summary>
            /// Follows the same pattern as AsociarDebitoBanco but uses TARJETA where that class
            /// uses BANCO, so no value in the two classes is the same.
            /// </summary>
            public static class AsociarDebitoTarjeta
            {
                public const string ASOCIAR_DEBITO_TARJETA = "ASOCIAR_DEBITO_TARJETA";
                public const string BTN_TARJETA_ENVIAR_EXITO = "BTN_TARJETA_ENVIAR_EXITO";
                public const string BTN_TARJETA_ENVIAR_FRACASO = "BTN_TARJETA_ENVIAR_FRACASO";
                public const string BTN_TARJETA_ENVIAR_ERROR = "BTN_TARJETA_ENVIAR_ERROR";
            }

            /// <summary>
            /// BTN_ATRAS here has the same value as Pasarela.BTN_ATRAS.
            /// </summary>
            public static class AsociarNuevaUnidad
            {
                public const string ASOCIAR_NUEVA_UNIDAD = "ASOCIAR_NUEVA_UNIDAD";
                public const string BTN_SIGUIENTE = "BTN_SIGUIENTE";
                public const string BTN_ATRAS = "BTN_ATRAS";
                public const string BTN_CONFIRMAR_EXITO = "BTN_CONFIRMAR_EXITO";
                public const string BTN_CONFIRMAR_FRACASO = "BTN_CONFIRMAR_FRACASO";
            }

            /// <summary>
            /// BTN_ELIMINAR_TODOS and BTN_ELIMINAR_TODOS_CONFIRMAR are separate values, so the
            /// action and its confirmation can be told apart. The last four constants have the same
            /// values as the same-named constants in Pasarela.
            /// </summary>
            public static class Carrito
            {
                public const string CARRITO = "CARRITO";
                public const string BTN_ELIMINAR_ITEM = "BTN_ELIMINAR_ITEM";
                public const string BTN_ELIMINAR_TODOS = "BTN_ELIMINAR_TODOS";
                public const string BTN_ELIMINAR_TODOS_CONFIRMAR = "BTN_ELIMINAR_TODOS_CONFIRMAR";
                public const string BTN_IR_A_PASARARELA_PAGO = "BTN_IR_A_PASARARELA_PAGO";
                public const string BTN_DESCARGAR_COMPROBANTE = "BTN_DESCARGAR_COMPROBANTE";
                public const string BTN_ADHERIRSE_FE_CONFIRMAR = "BTN_ADHERIRSE_FE_CONFIRMAR";
            }

            public static class Contacto
            {
                public const string CONTACTO = "CONTACTO";
                public const string BTN_CONTACTO_WEB = "BTN_CONTACTO_WEB";
                public const string BTN_CONTACTO_0810 = "BTN_CONTACTO_0810";
                public const string BTN_CONTACTO_CELULAR = "BTN_CONTACTO_CELULAR";
                public const string BTN_CONTACTO_TWITTER = "BTN_CONTACTO_TWITTER";
                public const string BTN_CONTACTO_FACEBOOK = "BTN_CONTACTO_FACEBOOK";
                public const string BTN_CONTACTO_INSTAGRAM = "BTN_CONTACTO_INSTAGRAM";
            }

            /// <summary>
            /// The screen value is "DARDEBAJA", written without underscores, so any match must use
            /// that exact text.
            /// </summary>
            public static class DarDeBaja
            {
                public const string DARDEBAJA = "DARDEBAJA";
                public const string BTN_BAJA_ELIMINAR = "BTN_BAJA_ELIMINAR";
                public const string BTN_BAJA_CONFIRMAR = "BTN_BAJA_CONFIRMAR";
            }

            public static class DebitoAutomatico
            {
                public const string DEBITO_AUTOMATICO = "DEBITO_AUTOMATICO";
                public const string BTN_TARJETACREDITO = "BTN_TARJETACREDITO";
                public const string BTN_CAJAAHORRO_CC = "BTN_CAJAAHORRO_CC";
                public const string BTN_VER = "BTN_VER";
            }

            /// <summary>
            /// UnitTabs reaches this screen through the key "debtbalance".
            /// </summary>
            public static class Deuda
            {
                public const string DEUDA = "DEUDA";
                public const string BTN_GENERAR_BALANCE = "BTN_GENERAR_BALANCE";
                public const string BTN_GENERAR_BALANCE_CONFIRMAR = "BTN_GENERAR_BALANCE_CONFIRMAR";
                public const string BTN_DESCARGAR_COMPROBANTE = "BTN_DESCARGAR_COMPROBANTE";
                public const string BTN_AGREGAR_FACTURA_CARRITO = "BTN_AGREGAR_FACTURA_CARRITO";
            }

            public static class EstadoDeServicio
            {
                public const string ESTADO_SERVICIO = "ESTADO_SERVICIO";
            }

            public static class FormasPago
            {
                public const string FORMAS_PAGO = "FORMAS_PAGO";
                public const string BTN_FORMAS_PAGO_WHATSAPP = "BTN_FORMAS_PAGO_WHATSAPP";
            }

            public static class GenerarReclamo
            {
                public const string GENERAR_RECLAMO = "GENERAR_RECLAMO";
                public const string BTN_GENERAR_CONFIRMAR_EXITO = "BTN_GENERAR_CONFIRMAR_EXITO";
                public const string BTN_GENERAR_CONFIRMAR_FRACASO = "BTN_GENERAR_CONFIRMAR_FRACASO";
                public const string BTN_GENERAR_CANCELAR = "BTN_GENERAR_CANCELAR";
                public const string BTN_RECLAMO_NUEVO = "BTN_RECLAMO_NUEVO";
            }

            /// <summary>
            /// The _VP constants hold values ending in _VIA_PUBLICA, which keeps them apart from
            /// the GenerarReclamo buttons with the same base name. BTN_RECLAMO_DETALLE has no such
            /// suffix.
            /// </summary>
            public static class GenerarReclamoViaPublica
            {
                public const string GENERAR_RECLAMO_VIA_PUBLICA = "GENERAR_RECLAMO_VIA_PUBLICA";
                public const string BTN_GENERAR_CONFIRMAR_EXITO_VP = "BTN_GENERAR_CONFIRMAR_EXITO_VIA_PUBLICA";
                public const string BTN_GENERAR_CONFIRMAR_FRACASO_VP = "BTN_GENERAR_CONFIRMAR_FRACASO_VIA_PUBLICA";
                public const string BTN_GENERAR_CANCELAR_VP = "BTN_GENERAR_CANCELAR_VIA_PUBLICA";
                public const string BTN_RECLAMO_NUEVO_VP = "BTN_RECLAMO_NUEVO_VIA_PUBLICA";
                public const string BTN_RECLAMO_DETALLE = "BTN_RECLAMO_DETALLE";
            }

            public static class Login
            {
                public const string LOGIN = "LOGIN";
                public const string BTN_INGRESAR = "BTN_INGRESAR";
                public const string BTN_FACEBOOK = "BTN_FACEBOOK";
                public const string BTN_GOOGLE = "BTN_GOOGLE";
                public const string BTN_HUELLA = "BTN_HUELLA";
                public const string BTN_OLVIDECONTRASENA = "BTN_OLVIDECONTRASENA";
                public const string BTN_APPLE = "BTN_APPLE";
                public const string BTN_REGISTRO = "BTN_REGISTRO";
                public const string BTN_INGRESOSINUSUARIO = "BTN_INGRESOSINUSUARIO";
            }

            /// <summary>
            /// UnitTabs reaches this screen through "consumptions". Its four button constants match
            /// those in MisPagos in both name and value, so only MI_CONSUMO versus MIS_PAGOS tells
            /// the two screens apart.
            /// </summary>
            public static class MiConsumo
            {
                public const string MI_CONSUMO = "MI_CONSUMO";
                public const string BTN_ADHERIRSE_FACTURAELECTRONICA = "BTN_ADHERIRSE_FACTURAELECTRONICA";
                public const string BTN_ADHERIRSE_DEBITOAUTOMAT = "BTN_ADHERIRSE_DEBITOAUTOMAT";
                public const string BTN_DESCARGAR_COMPROBANTE = "BTN_DESCARGAR_COMPROBANTE";
                public const string BTN_ADHERIRSE_FE_CONFIRMAR = "BTN_ADHERIRSE_FE_CONFIRMAR";
            }

            /// <summary>
            /// UnitTabs reaches this screen through "myinvoice". BTN_VER has the same value as
            /// DebitoAutomatico.BTN_VER.
            /// </summary>
            public static class MiFactura
            {
                public const string MI_FACTURA = "MI_FACTURA";
                public const string BTN_COMPARTIR = "BTN_COMPARTIR";
                public const string BTN_DESCARGAR = "BTN_DESCARGAR";
                public const string BTN_VER = "BTN_VER";
            }

            /// <summary>
            /// UnitTabs reaches this screen through "payments".
            /// </summary>
            public static class MisPagos
            {
                public const string MIS_PAGOS = "MIS_PAGOS";
                public const string BTN_ADHERIRSE_FACTURAELECTRONICA = "BTN_ADHERIRSE_FACTURAELECTRONICA";
                public const string BTN_ADHERIRSE_DEBITOAUTOMAT = "BTN_ADHERIRSE_DEBITOAUTOMAT";
                public const string BTN_DESCARGAR_COMPROBANTE = "BTN_DESCARGAR_COMPROBANTE";
                public const string BTN_ADHERIRSE_FE_CONFIRMAR = "BTN_ADHERIRSE_FE_CONFIRMAR";
            }

            /// <summary>
            /// UnitTabs reaches this screen through "claims". Here names and values differ:
            /// BTN_RECLAMOS_GENERARNUEVO holds "BTN_GENERARNUEVO" and BTN_RECLAMOS_REINTENTAR holds
            /// "BTN_REINTENTAR", so text matching must use the values. BTN_SELECCION_UNIDAD equals
            /// SeleccionarUnidad.BTN_SELECCION_UNIDAD.
            /// </summary>
            public static class MisReclamos
            {
                public const string MIS_RECLAMOS = "MIS_RECLAMOS";
                public const string BTN_RECLAMOS_GENERARNUEVO = "BTN_GENERARNUEVO";
                public const string BTN_RECLAMOS_REINTENTAR = "BTN_REINTENTAR";
                public const string BTN_SELECCION_UNIDAD = "BTN_SELECCION_UNIDAD";
            }

            /// <summary>
            /// TelemetryEventNameEnum.Events.MisUnidades reuses both of these values as event
            /// names.
            /// </summary>
            public static class MisUnidades
            {
                public const string MIS_UNIDADES = "MIS_UNIDADES";
                public const string BTN_UNIDADES_ASOCIADAS = "BTN_UNIDADES_ASOCIADAS";
                public const string BTN_ASOCIAR_DESV_UNIDAD = "BTN_ASOCIAR_DESV_UNIDAD";
            }

            /// <summary>
            /// Besides its own buttons, this class holds ESTADO_PAGO, a name without the BTN_
            /// prefix, and four constants whose values match those in Carrito.
            /// </summary>
            public static class Pasarela
            {
                public const string PASARELA = "PASARELA";
                public const string BTN_CANCELAR = "BTN_CANCELAR";
                public const string BTN_ATRAS = "BTN_ATRAS";
                public const string ESTADO_PAGO = "ESTADO_PAGO";
                public const string BTN_ELIMINAR_TODOS_CONFIRMAR = "BTN_ELIMINAR_TODOS_CONFIRMAR";
                public const string BTN_IR_A_PASARARELA_PAGO = "BTN_IR_A_PASARARELA_PAGO";
                public const string BTN_DESCARGAR_COMPROBANTE = "BTN_DESCARGAR_COMPROBANTE";
                public const string BTN_ADHERIRSE_FE_CONFIRMAR = "BTN_ADHERIRSE_FE_CONFIRMAR";
            }

            /// <summary>
            /// Groups three screen names, PERFIL, EDITAR_PERFIL and CAMBIAR_CONTRASENA, each
            /// followed by its buttons. BTN_PERFIL_CAMBIAR_CONTRASENA_GUARDAR and
            /// BTN_CAMBIAR_CONTRASENA_GUARDAR are different strings, so they remain separate keys.
            /// </summary>
            public static class Perfil
            {
                public const string PERFIL = "PERFIL";
                public const string BTN_PERFIL_EDITAR = "BTN_PERFIL_EDITAR";
                public const string BTN_PERFIL_BAJA = "BTN_PERFIL_BAJA";
                public const string BTN_PERFIL_CAMBIAR_CONTRASENA = "BTN_PERFIL_CAMBIAR_CONTRASENA";
                public const string BTN_PERFIL_CAMBIAR_CONTRASENA_GUARDAR = "BTN_PERFIL_CAMBIAR_CONTRASENA_GUARDAR";
                public const string EDITAR_PERFIL = "EDITAR_PERFIL";
                public const string BTN_EDITAR_PERFIL_CANCELAR = "BTN_EDITAR_PERFIL_CANCELAR";
                public const string BTN_EDITAR_PERFIL_GUARDAR = "BTN_EDITAR_PERFIL_GUARDAR";
                public const string CAMBIAR_CONTRASENA = "CAMBIAR_CONTRASENA";
                public const string BTN_CAMBIAR_CONTRASENA_GUARDAR = "BTN_CAMBIAR_CONTRASENA_GUARDAR";
            }

            public static class RecuperarContrasena
            {
                public const string RECUPERAR_CONTRASENA = "RECUPERAR_CONTRASENA";
                public const string BTN_RECUPERAR_CONTRASENA_CANCELAR = "BTN_RECUPERAR_CONTRASENA_CANCELAR";
                public const string BTN_RECUPERAR_CONTRASENA_CONFIRMAR = "BTN_RECUPERAR_CONTRASENA_CONFIRMAR";
            }

            public static class SeleccionarUnidad
            {
                public const string SELECCIONAR_UNIDAD = "SELECCIONAR_UNIDAD";
                public const string BTN_SELECCION_UNIDAD = "BTN_SELECCION_UNIDAD";
                public const string BTN_SELECCION_CANCELAR = "BTN_SELECCION_CANCELAR";
            }

            /// <summary>
            /// Each action has its own follow-up value: BTN_DESVINCULAR is followed by
            /// BTN_DESVINCULAR_CONFIRMAR, and BTN_ALIAS by BTN_ALIAS_ACEPTAR.
            /// </summary>
            public static class UnidadesRegistradas
            {
                public const string UNIDADES_REGISTRADAS = "UNIDADES_REGISTRADAS";
                public const string BTN_DESVINCULAR = "BTN_DESVINCULAR";
                public const string BTN_DESVINCULAR_CONFIRMAR = "BTN_DESVINCULAR_CONFIRMAR";
                public const string BTN_ALIAS = "BTN_ALIAS";
                public const string BTN_ALIAS_ACEPTAR = "BTN_ALIAS_ACEPTAR";
                public const string BTN_AGREGAR_UNIDAD = "BTN_AGREGAR_UNIDAD";
            }

            public static class UsuarioInvitado
            {
                public const string USUARIO_INVITADO = "USUARIO_INVITADO";
            }
        }
    }

    #region Enum
    /// <summary>
    /// The descriptions for DebtBalance through MyInvoice are exactly the UnitTabs keys. Reading
    /// the DescriptionAttribute of DebtBalance gives "debtbalance", which UnitTabs maps to "DEUDA".
    /// ToString gives "DebtBalance" instead, and the case-sensitive dictionary misses it. Externo
    /// is 0 and so is the default value; its description "externo" is not a UnitTabs key.
    /// </summary>
    public enum ActionEnum
    {
        [System.ComponentModel.Description("externo")]
        Externo = 0,
        [System.ComponentModel.Description("debtbalance")]
        DebtBalance = 1,
        [System.ComponentModel.Description("payments")]
        Payments = 2,
        [System.ComponentModel.Description("consumptions")]
        Consumptions = 3,
        [System.ComponentModel.Description("claims")]
        Claims = 4,
        [System.ComponentModel.Description("myinvoice")]
        MyInvoice = 5,
    }

    /// <summary>
    /// Numbering starts at 1, so default(CreditCardNetworkEnum), which is 0, has no named member.
    /// Descriptions keep characters that member names cannot contain, so MASTERCARD_ARGENCARD shows
    /// as "MASTERCARD-ARGENCARD".
    /// </summary>
    public enum CreditCardNetworkEnum
    {
        [System.ComponentModel.Description("VISA")]
        VISA = 1,
        [System.ComponentModel.Description("CREDENCIAL (AURUS)")]
        CREDENCIAL_AURUS = 2,
        [System.ComponentModel.Description("MASTERCARD-ARGENCARD")]
        MASTERCARD_ARGENCARD = 3,
        [System.ComponentModel.Description("CABAL")]
        CABAL = 4,
        [System.ComponentModel.Description("NARANJA")]
        NARANJA = 5,

    }

    /// <summary>
    /// Codes 1 to 10 run without gaps, then Otro is 36. Casting any int from 11 to 35 gives an
    /// unnamed value, for which Enum.IsDefined returns false. Display text can differ from the
    /// member name: DNI shows as "D.N.I.".
    /// </summary>
    public enum DocumentTypeEnum
    {
        [System.ComponentModel.Description("CUIT")]
        CUIT = 1,
        [System.ComponentModel.Description("CUIL")]
        CUIL = 2,
        [System.ComponentModel.Description("LE")]
        LE = 3,
        [System.ComponentModel.Description("LC")]
        LC = 4,
        [System.ComponentModel.Description("CI Extranjera")]
        CIExtranjera = 5,
        [System.ComponentModel.Description("En trámite")]
        EnTramite = 6,
        [System.ComponentModel.Description("Acta Nacimiento")]
        ActaNacimiento = 7,
        [System.ComponentModel.Description("CI Bs As RNP")]
        CIBsAsRNP = 8,
        [System.ComponentModel.Description("D.N.I.")]
        DNI = 9,
        [System.ComponentModel.Description("Pasaporte")]
        Pasaporte = 10,
        [System.ComponentModel.Description("Otro")]
        Otro = 36,
    }

    /// <summary>
    /// Unlike the other enums in this file, it has no descriptions. Its numbers are the reverse of
    /// NotificationSectionEnum, where PRODUCT is 1 and PROMOTION is 2.
    /// </summary>
    public enum ImageTypeEnum
    {
        PROMOTION = 1,
        PRODUCT = 2
    }

    public enum MailingRequestReasonTypeEnum
    {
        [System.ComponentModel.Description("Adhesión a débito automático por tarjeta de crédito")]
        ADHERE_DIRECTDEBIT_CREDITCARD = 1,

        [System.ComponentModel.Description("Adhesión a débito automático por cuenta bancaria")]
        ADHERE_DIRECTDEBIT_BANKACCOUNT = 2,
    }

    /// <summary>
    /// Values 1 to 3 line up with APP_WEB, APP_ANDROID and APP_IOS in PlatformOperatingSystemEnum,
    /// so an int cast between the two keeps the platform. UNKNOWN (4) has no member here.
    /// </summary>
    public enum OperatingSystemEnum
    {
        [System.ComponentModel.Description("Web")]
        WEB = 1,
        [System.ComponentModel.Description("Android")]
        ANDROID = 2,
        [System.ComponentModel.Description("iOS")]
        IOS = 3
    }

    public enum PhoneTypeEnum
    {
        [System.ComponentModel.Description("Móvil")]
        MOVIL = 1,
        [System.ComponentModel.Description("Fijo")]
        FIJO = 2,
        [System.ComponentModel.Description("Fax")]
        FAX = 3
    }

    /// <summary>
    /// Mobile is declared as APP, so both are 2 and compare equal. Enum.ToString on 2 may return
    /// either name. Mobile has no Description attribute, so a description looked up by the name
    /// Mobile finds none.
    /// </summary>
    public enum PlatformEnum
    {
        [System.ComponentModel.Description("WEB")]
        WEB = 1,
        [System.ComponentModel.Description("APP")]
        APP = 2, Mobile = APP

    }

    public enum PlatformOperatingSystemEnum
    {
        [System.ComponentModel.Description("app-web")]
        APP_WEB = 1,
        [System.ComponentModel.Description("app-android")]
        APP_ANDROID = 2,
        [System.ComponentModel.Description("app-ios")]
        APP_IOS = 3,
        /// <summary>
        /// UNKNOWN is an explicit 4 rather than 0, so default(PlatformOperatingSystemEnum) is an
        /// unnamed 0, not UNKNOWN.
        /// </summary>
        [System.ComponentModel.Description("unknown")]
        UNKNOWN = 4
    }

    /// <summary>
    /// Numbered 1 to 6, so an uninitialized field holds 0, which is not Created.
    /// </summary>
    public enum ShopCartStateEnum
    {
        [System.ComponentModel.Description("Creado")]
        Created = 1,
        [System.ComponentModel.Description("Creado en pasarela")]
        CreatedGateway = 2,
        [System.ComponentModel.Description("Aprobado")]
        Approved = 3,
        [System.ComponentModel.Description("Rechazado")]
        Rejected = 4,
        [System.ComponentModel.Description("Pendiente")]
        Pending = 5,
        [System.ComponentModel.Description("Cancelado")]
        Cancelled = 6
    }

    /// <summary>
    /// This is a static class of string constants, not an enum type. Events holds event names and
    /// Metadata holds property keys, and all of them can be used as case labels in a string switch.
    /// </summary>
    public static class TelemetryEventNameEnum
    {
        public static class Events
        {
            public static class Login
            {
                /// <summary>
                /// Login and Perfil events use the dotted Area.Action form.
                /// </summary>
                public const string LOGIN_SUCCESS = "Login.Success";
                public const string LOGIN_ERROR = "Login.Error";
            }
            public static class MisUnidades
            {
                /// <summary>
                /// These two values are the same strings as
                /// ConstantsEnum.Pages.MisUnidades.MIS_UNIDADES and BTN_UNIDADES_ASOCIADAS, not the
                /// dotted form. A search for these event values will therefore also match those
                /// page and button names.
                /// </summary>
                public const string UNIDAD_ASOCIAR = "MIS_UNIDADES";
                public const string UNIDAD_DESASOCIAR = "BTN_UNIDADES_ASOCIADAS";
            }
            public static class Perfil
            {
                public const string PERFIL_REMOVE = "Perfil.Remove";
            }
        }

        /// <summary>
        /// Key names are spelled exactly as written. For example, "UsuarioId" matches the property
        /// name on UsuarioDTO and ICurrentUser.
        /// </summary>
        public static class Metadata
        {
            public const string USERNAME = "Username";
            public const string USUARIOID = "UsuarioId";
            public const string UNIDAD = "Unidad";
            public const string VERSION = "Version";
            public const string PROVIDER = "Provider";
        }
    }
    #endregion
}
