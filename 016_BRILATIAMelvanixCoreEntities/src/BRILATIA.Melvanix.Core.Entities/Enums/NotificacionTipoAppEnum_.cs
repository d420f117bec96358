/*
 * Application kinds declared as a Flags enum: all apps (1), web (2) and mobile (3), each with a
 * Spanish Description.
 */
using System;
using System.ComponentModel;

namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    [Flags]
    public enum NotificacionTipoAppEnum
    {
        [Description("Todas las aplicaciones")]
        TODAS_APLICACIONES = 1,

        [Description("App web")]
        APP_WEB = 2,

        [Description("App movil")]
        APP_MOVIL = 3
    }
}
