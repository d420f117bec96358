/*
 * Defines a closed set of notification action types as singleton objects on the Enumeration base.
 * Each type pairs an int from Values, a display name and a string Code from Codes. The private
 * constructor lets only the nested subclasses derive, and each subclass is instantiated only in
 * its static readonly field. Adding a type takes four matching edits: a Codes constant, a Values
 * constant, a nested subclass wiring them together and a static field creating it.
 */
using RennoVik.Core.Entities.Enums;
using BRILATIA.Framework.Libreria.Enumeraciones;

namespace RennoVik.Core.Entities.Enums
{
    public abstract class NotificacionAccionTipoEnum : Enumeration
    {
        /// <summary>
        /// Abstract, so every subclass must supply its string code. Each one returns the Codes
        /// constant whose name matches the Values constant it passes to the base.
        /// </summary>
        public abstract string Code { get; }

        /// <summary>
        /// Private, so no type outside this class can derive. The name defaults to null when
        /// omitted, though every subclass here passes one.
        /// </summary>
        private NotificacionAccionTipoEnum(int value, string name = null) : base(value, name) {}

        /// <summary>
        /// Abstract holder for string constants, never instantiated. Because these are const, their
        /// values are compiled into the callers that use them, so changing one means rebuilding
        /// those callers.
        /// </summary>
        public abstract class Codes
        {
            /// <summary>
            /// These two codes lack the app- prefix; every other code begins with app-.
            /// </summary>
            public const string SinAccion = "sin-accion";
            public const string EnlaceExterno = "enlace-externo";

            public const string InicioOPrincipal = "app-principal";
            public const string MiPerfil = "app-miperfil";

            /// <summary>
            /// Sub-section codes extend their parent's code with a further hyphenated segment, as
            /// app-datosutiles-sucursales extends app-datosutiles.
            /// </summary>
            public const string DatosUtiles = "app-datosutiles";
            public const string DatosUtilesSucursales = "app-datosutiles-sucursales";
            public const string DatosUtilesNotificaciones = "app-datosutiles-notificaciones";
            public const string DatosUtilesFormasDePago = "app-datosutiles-formasdepago";
            public const string DatosUtilesTerminosYCondiciones = "app-datosutiles-terminosycondiciones";

            public const string MisUnidades = "app-misunidades";

            /// <summary>
            /// These five share the app-unidad prefix; MisUnidades above uses the different prefix
            /// app-misunidades.
            /// </summary>
            public const string UnidadPrincipal = "app-unidad-principal";
            public const string UnidadResumenDeDeuda = "app-unidad-resumendedeuda";
            public const string UnidadMisPagos = "app-unidad-mispagos";
            public const string UnidadMisConsumos = "app-unidad-misconsumos";
            public const string UnidadMisReclamos = "app-unidad-misreclamos";

            /// <summary>
            /// The two Reclamos codes share only the app-reclamos- prefix; the second adds a
            /// generar segment.
            /// </summary>
            public const string ReclamosGenerales = "app-reclamos-generales";
            public const string ReclamosGenerarViaPublica = "app-reclamos-generar-viapublica";


        }

        /// <summary>
        /// Integer keys passed to the Enumeration base. They run from 1 to 17 in the same order as
        /// Codes, one per action type, with no gaps or repeats.
        /// </summary>
        public abstract class Values
        {

            /// <summary>
            /// Each value here must pair with the Codes constant of the same name, because the
            /// subclass for that name passes both.
            /// </summary>
            public const int SinAccion = 1;
            public const int EnlaceExterno = 2;

            public const int InicioOPrincipal = 3;
            public const int MiPerfil = 4;

            public const int DatosUtiles = 5;
            public const int DatosUtilesSucursales = 6;
            public const int DatosUtilesNotificaciones = 7;
            public const int DatosUtilesFormasDePago = 8;
            public const int DatosUtilesTerminosYCondiciones = 9;

            /// <summary>
            /// Value 10 sits between the DatosUtiles group (5 to 9) and the Unidad group (11 to
            /// 15), matching its position in Codes.
            /// </summary>
            public const int MisUnidades = 10;

            public const int UnidadPrincipal = 11;
            public const int UnidadResumenDeDeuda = 12;
            public const int UnidadMisPagos = 13;
            public const int UnidadMisConsumos = 14;
            public const int UnidadMisReclamos = 15;

            /// <summary>
            /// The highest value is 17. Values are unique across the set, so a new type needs a
            /// number not used here.
            /// </summary>
            public const int ReclamosGenerales = 16;
            public const int ReclamosGenerarViaPublica = 17;

        }

        /// <summary>
        /// Static readonly singletons, built during type initialization in declaration order.
        /// Callers cannot create other instances, because every subclass is private.
        /// </summary>
        public static readonly NotificacionAccionTipoEnum SinAccion = new SinAccionNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum EnlaceExterno = new EnlaceExternoNotificacionAccionTipoEnum();

        /// <summary>
        /// Created from InicioOPrincipalAccionTipoEnum, whose name lacks the Notificacion part that
        /// the other subclass names carry.
        /// </summary>
        public static readonly NotificacionAccionTipoEnum InicioOPrincipal = new InicioOPrincipalAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum MiPerfil = new MiPerfilNotificacionAccionTipoEnum();

        /// <summary>
        /// DatosUtiles and its four sub-sections, values 5 to 9.
        /// </summary>
        public static readonly NotificacionAccionTipoEnum DatosUtiles = new DatosUtilesNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum DatosUtilesSucursales = new DatosUtilesSucursalesNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum DatosUtilesNotificaciones = new DatosUtilesNotificacionesNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum DatosUtilesFormasDePago = new DatosUtilesFormasDePagoNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum DatosUtilesTerminosYCondiciones = new DatosUtilesTerminosYCondicionesNotificacionAccionTipoEnum();

        public static readonly NotificacionAccionTipoEnum MisUnidades = new MisUnidadesNotificacionAccionTipoEnum();

        /// <summary>
        /// The Unidad actions, values 11 to 15.
        /// </summary>
        public static readonly NotificacionAccionTipoEnum UnidadPrincipal = new UnidadPrincipalNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum UnidadResumenDeDeuda = new UnidadResumenDeDeudaNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum UnidadMisPagos = new UnidadMisPagosNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum UnidadMisConsumos = new UnidadMisConsumosNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum UnidadMisReclamos = new UnidadMisReclamosNotificacionAccionTipoEnum();

        /// <summary>
        /// The Reclamos actions, values 16 and 17.
        /// </summary>
        public static readonly NotificacionAccionTipoEnum ReclamosGenerales = new ReclamosGeneralesNotificacionAccionTipoEnum();
        public static readonly NotificacionAccionTipoEnum ReclamosGenerarViaPublica = new ReclamosGenerarViaPublicaNotificacionAccionTipoEnum();
        
        /// <summary>
        /// Each nested subclass below fixes one value, one display name and one code. Its
        /// constructor is public but the class is private, so only code inside
        /// NotificacionAccionTipoEnum can call it.
        /// </summary>
        private class SinAccionNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            /// <summary>
            /// The display name "Sin acción" keeps its accent and is passed to the base along with
            /// value 1.
            /// </summary>
            public SinAccionNotificacionAccionTipoEnum() : base(Values.SinAccion, "Sin acción") { }
            public override string Code => Codes.SinAccion;
        }

        /// <summary>
        /// Code is expression-bodied and returns a const, so every read yields the same interned
        /// string.
        /// </summary>
        private class EnlaceExternoNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public EnlaceExternoNotificacionAccionTipoEnum() : base(Values.EnlaceExterno, "Enlace Externo") { }
            public override string Code => Codes.EnlaceExterno;
        }

        /// <summary>
        /// Value 3 pairs with code app-principal, a code that does not repeat the member name
        /// InicioOPrincipal the way the others do.
        /// </summary>
        private class InicioOPrincipalAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public InicioOPrincipalAccionTipoEnum() : base(Values.InicioOPrincipal, "Inicio o Principal") { }
            public override string Code => Codes.InicioOPrincipal;
        }
        
        private class MiPerfilNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public MiPerfilNotificacionAccionTipoEnum() : base(Values.MiPerfil, "Mi Perfil") { }
            public override string Code => Codes.MiPerfil;
        }

        /// <summary>
        /// From here on, sub-section display names join group and section with " | ", as in "Datos
        /// Utiles | Sucursales". The parent group's own name has no separator.
        /// </summary>
        private class DatosUtilesNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public DatosUtilesNotificacionAccionTipoEnum() : base(Values.DatosUtiles, "Datos Utiles") { }
            public override string Code => Codes.DatosUtiles;
        }

        private class DatosUtilesSucursalesNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public DatosUtilesSucursalesNotificacionAccionTipoEnum() : base(Values.DatosUtilesSucursales, "Datos Utiles | Sucursales") { }
            public override string Code => Codes.DatosUtilesSucursales;
        }

        private class DatosUtilesNotificacionesNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public DatosUtilesNotificacionesNotificacionAccionTipoEnum() : base(Values.DatosUtilesNotificaciones, "Datos Utiles | Notificaciones") { }
            public override string Code => Codes.DatosUtilesNotificaciones;
        }

        private class DatosUtilesFormasDePagoNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public DatosUtilesFormasDePagoNotificacionAccionTipoEnum() : base(Values.DatosUtilesFormasDePago, "Datos Utiles | Formas de Pago") { }
            public override string Code => Codes.DatosUtilesFormasDePago;
        }

        private class DatosUtilesTerminosYCondicionesNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public DatosUtilesTerminosYCondicionesNotificacionAccionTipoEnum() : base(Values.DatosUtilesTerminosYCondiciones, "Datos Utiles | Terminos y Condiciones") { }
            public override string Code => Codes.DatosUtilesTerminosYCondiciones;
        }

        private class MisUnidadesNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public MisUnidadesNotificacionAccionTipoEnum() : base(Values.MisUnidades, "Mis Unidades") { }
            public override string Code => Codes.MisUnidades;
        }

        /// <summary>
        /// First of the Unidad group; its display name "Unidad | Principal" follows the same
        /// group-and-section form.
        /// </summary>
        private class UnidadPrincipalNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public UnidadPrincipalNotificacionAccionTipoEnum() : base(Values.UnidadPrincipal, "Unidad | Principal") { }
            public override string Code => Codes.UnidadPrincipal;
        }

        private class UnidadResumenDeDeudaNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public UnidadResumenDeDeudaNotificacionAccionTipoEnum() : base(Values.UnidadResumenDeDeuda, "Unidad | Resumen de Deuda") { }
            public override string Code => Codes.UnidadResumenDeDeuda;
        }

        private class UnidadMisPagosNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public UnidadMisPagosNotificacionAccionTipoEnum() : base(Values.UnidadMisPagos, "Unidad | Mis Pagos") { }
            public override string Code => Codes.UnidadMisPagos;
        }

        private class UnidadMisConsumosNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public UnidadMisConsumosNotificacionAccionTipoEnum() : base(Values.UnidadMisConsumos, "Unidad | Mis Consumos") { }
            public override string Code => Codes.UnidadMisConsumos;
        }

        private class UnidadMisReclamosNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public UnidadMisReclamosNotificacionAccionTipoEnum() : base(Values.UnidadMisReclamos, "Unidad | Mis Reclamos") { }
            public override string Code => Codes.UnidadMisReclamos;
        }

        /// <summary>
        /// Value 16; together with 17 below, it closes the set.
        /// </summary>
        private class ReclamosGeneralesNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public ReclamosGeneralesNotificacionAccionTipoEnum() : base(Values.ReclamosGenerales, "Reclamos | Generales") { }
            public override string Code => Codes.ReclamosGenerales;
        }

        /// <summary>
        /// Highest value, 17, and the last static field to be initialized.
        /// </summary>
        private class ReclamosGenerarViaPublicaNotificacionAccionTipoEnum : NotificacionAccionTipoEnum
        {
            public ReclamosGenerarViaPublicaNotificacionAccionTipoEnum() : base(Values.ReclamosGenerarViaPublica, "Reclamos |  Generar en Via Publica") { }
            public override string Code => Codes.ReclamosGenerarViaPublica;
        }

    }
}
