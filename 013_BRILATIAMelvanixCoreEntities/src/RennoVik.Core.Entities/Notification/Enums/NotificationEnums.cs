/*
 * Declares the notification enums: message link kinds, user filter types, content sections,
 * lifecycle states and wizard steps. Every member has an explicit value, and only the filter types
 * carry descriptions.
 */
namespace RennoVik.Core.Entities.Notification.Enums
{
    #region Enumeraciones
    /// <summary>
    /// Acciones posibles para el caso de una notificacion
    /// </summary>
    public enum MessageActionEnum
    {
        INTERNAL_LINK = 1,

        EXTERNAL_LINK = 2,
    }

    public enum NotificationFilterTypeEnum
    {
        [System.ComponentModel.Description("todos")]
        ALL_USERS = 1,
        [System.ComponentModel.Description("NotificacionFiltroTipo02UsuariosParticulares")]
        USERS_EMAIL = 2,
        [System.ComponentModel.Description("NotificacionFiltroTipo03UsuariosEspecificos")]
        USERS_SPECIFIC = 3,
        [System.ComponentModel.Description("NotificacionFiltroTipo04Login")]
        LOGIN = 4,
        [System.ComponentModel.Description("NotificacionFiltroTipo05UnidadesAsociadas")]
        UNIDADES_ASOCIADAS = 5,
        [System.ComponentModel.Description("NotificacionFiltroTipo06UnidadesLocalidadBarrioZona")]
        UNIDADES_ZONA = 6
    }

    /// <summary>
    /// PRODUCT and PROMOTION are the reverse of ImageTypeEnum, so casting one enum to the other
    /// swaps them.
    /// </summary>
    public enum NotificationSectionEnum
    {
        PRODUCT = 1,
        PROMOTION = 2,
        EXTERNAL_URL = 3
    }

    public enum NotificationStateTypeEnum
    {
        PENDING = 1,
        RELEASED = 2,
        EXPIRED = 3
    }

    /// <summary>
    /// Pasos del Wizard
    /// </summary>
    public enum NotificationWizardEnum
    {
        /// <summary>
        /// Steps run 0 to 5 without gaps, so MESSAGE is also the default value and FINISHED is the
        /// highest.
        /// </summary>
        MESSAGE = 0,
        IMAGE = 1,
        ACTION = 2,
        USERS = 3,
        SCHEDULE = 4,
        FINISHED = 5,
    }
    #endregion
}
