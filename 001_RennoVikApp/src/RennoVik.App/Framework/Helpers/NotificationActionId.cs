/*
 * Each member takes its number from the matching NotificacionAccionTipoEnum.Values constant, so a
 * received numeric action type casts straight to a name here. Renaming a member keeps its number,
 * while changing a Values constant changes it.
 */
using RennoVik.Core.Entities.Enums;

namespace RennoVik.App.Framework.Helpers
{
    // Los tipos de acción de una notificación (NotificacionAccionTipoEnum.Values) con los nombres de MessageRouteHelper.
    public enum NotificationActionId
    {
        /// <summary>
        /// Adding an action means adding a Values constant first. Two equal constants would give
        /// two names here one shared number.
        /// </summary>
        HOME = NotificacionAccionTipoEnum.Values.InicioOPrincipal,
        PROFILE = NotificacionAccionTipoEnum.Values.MiPerfil,
        USEFULL_DATA = NotificacionAccionTipoEnum.Values.DatosUtiles,
        BRANCH_OFFICES = NotificacionAccionTipoEnum.Values.DatosUtilesSucursales,
        SERVICE_STATE = NotificacionAccionTipoEnum.Values.DatosUtilesNotificaciones,
        PAYMENT_OPTIONS = NotificacionAccionTipoEnum.Values.DatosUtilesFormasDePago,
        TERMS = NotificacionAccionTipoEnum.Values.DatosUtilesTerminosYCondiciones,
        MY_UNITS = NotificacionAccionTipoEnum.Values.MisUnidades,
        MY_UNITS_1 = NotificacionAccionTipoEnum.Values.UnidadPrincipal,
        UNIT_BALANCE = NotificacionAccionTipoEnum.Values.UnidadResumenDeDeuda,
        UNIT_PAYMENTS = NotificacionAccionTipoEnum.Values.UnidadMisPagos,
        UNIT_CONSUMPTIONS = NotificacionAccionTipoEnum.Values.UnidadMisConsumos,
        UNIT_CLAIMS = NotificacionAccionTipoEnum.Values.UnidadMisReclamos,
        CLAIMS = NotificacionAccionTipoEnum.Values.ReclamosGenerales,
        GENERATE_PUBLIC_CLAIMS = NotificacionAccionTipoEnum.Values.ReclamosGenerarViaPublica
    }
}
