/*
 * Maps notification filter-type description keys to the integer of the matching
 * NotificationFilterTypeEnum member. The constants double as the case labels in FilterTypeGetId,
 * so editing a constant changes which text is recognised.
 */
namespace RennoVik.Core.Entities.Notification.Enums
{
    public static class FilterTypeDetailEnum
    {
        public const string FILTERTYPE_DESCRIPTION_ALL_USERS = "todos";
        public const string FILTERTYPE_DESCRIPTION_USERS_EMAIL = "NotificacionFiltroTipo02UsuariosParticulares";
        public const string FILTERTYPE_DESCRIPTION_USERS_SPECIFIC = "NotificacionFiltroTipo03UsuariosEspecificos";
        public const string FILTERTYPE_DESCRIPTION_LOGIN = "NotificacionFiltroTipo04Login";
        public const string FILTERTYPE_DESCRIPTION_UNIDADES_ASOCIADAS = "NotificacionFiltroTipo05UnidadesAsociadas";
        public const string FILTERTYPE_DESCRIPTION_UNIDADES_ZONA = "NotificacionFiltroTipo06UnidadesLocalidadBarrioZona";

        public static int FilterTypeGetId(string filterType)
        {
            // Null returns 0, the same value as an unknown key, so 0 is the one result for "no
            // match".
            if (filterType == null)
            {
                return 0;
            }

            switch (filterType)
            {
                case FILTERTYPE_DESCRIPTION_ALL_USERS:
                    return (int)NotificationFilterTypeEnum.ALL_USERS;
                case FILTERTYPE_DESCRIPTION_USERS_EMAIL:
                    return (int)NotificationFilterTypeEnum.USERS_EMAIL;
                case FILTERTYPE_DESCRIPTION_USERS_SPECIFIC:
                    return (int)NotificationFilterTypeEnum.USERS_SPECIFIC;
                case FILTERTYPE_DESCRIPTION_LOGIN:
                    return (int)NotificationFilterTypeEnum.LOGIN;
                case FILTERTYPE_DESCRIPTION_UNIDADES_ASOCIADAS:
                    return (int)NotificationFilterTypeEnum.UNIDADES_ASOCIADAS;
                case FILTERTYPE_DESCRIPTION_UNIDADES_ZONA:
                    return (int)NotificationFilterTypeEnum.UNIDADES_ZONA;
                default:
                    return 0;
            }
        }
    }
}
