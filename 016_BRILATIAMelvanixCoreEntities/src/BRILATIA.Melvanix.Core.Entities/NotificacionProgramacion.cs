/*
 * Schedule for sending a notification: immediate sending or a scheduled date, with audit fields
 * and TieneFiltroTodos. IsValid checks that the two choices fit together.
 */
using System;
using System.Globalization;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionProgramacion
    {
        public int? NotificacionProgramacionId { get; set; }
        public int NotificacionId { get; set; }
        public bool? EnvioInmediato { get; set; }
        public DateTime? FechaProgramada { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }
        public bool TieneFiltroTodos { get; set; }

        /// <summary>
        /// Invalid only when EnvioInmediato is explicitly false and no date is set. A null or true
        /// EnvioInmediato passes even without a date.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (EnvioInmediato.HasValue)
                {
                    if (!EnvioInmediato.Value)
                    {
                        if (!FechaProgramada.HasValue)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Empty string when there is no date; otherwise the abbreviated es-ES weekday, then the
        /// date and 24-hour time.
        /// </summary>
        public string FechaFormateada
        {
            get
            {
                if (FechaProgramada.HasValue)
                {
                    return FechaProgramada.Value.ToString("ddd dd/MM/yyyy HH:mm", CultureInfo.GetCultureInfo("es-ES"));
                }

                return "";
            }
        }
    }
}
