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
            if (filterType == null)
            {
                return 0;
            }

            switch (filterType)
            {
                case FILTERTYPE_DESCRIPTION_ALL_USERS:
                    return (int)NotificationFilterTypeEnum.All;
                case FILTERTYPE_DESCRIPTION_USERS_EMAIL:
                    return (int)NotificationFilterTypeEnum.Particulares;
                case FILTERTYPE_DESCRIPTION_USERS_SPECIFIC:
                    return (int)NotificationFilterTypeEnum.Especificos;
                case FILTERTYPE_DESCRIPTION_LOGIN:
                    return (int)NotificationFilterTypeEnum.Login;
                case FILTERTYPE_DESCRIPTION_UNIDADES_ASOCIADAS:
                    return (int)NotificationFilterTypeEnum.UnidadesAsociadas;
                case FILTERTYPE_DESCRIPTION_UNIDADES_ZONA:
                    return (int)NotificationFilterTypeEnum.UnidadesZona;
                default:
                    return 0;
            }
        }
    }
}
