/*
 * Summary of one notification for display: its state, delivery counters, filters, validity and
 * schedule. Most members are stored values, and the rest turn them into text. The four percentage
 * properties divide a counter by UsuariosEnviadosCantidad through PorcentajeCalcular and format
 * the result with PorcentajeFormatear. ProgramacionFormateada picks a schedule sentence from
 * TieneProgramacion, ProgramacionEnvioInmediato and ProgramacionFechaProgramada, checked in that
 * order.
 */
using BRILATIA.Melvanix.Core.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionResumen
    {
        /// <summary>
        /// P0 multiplies by 100 and rounds to a whole number, written with the es-AR percent
        /// conventions.
        /// </summary>
        private const string PORCENTAGE_FORMAT = "P0";
        private const string CULTURE_NAME_ES_AR = "es-AR";
        private const char SEPARADOR_COMA_CHAR = ',';
        private const string FECHA_FORMATO_DDD_DDMMMYYYY_HHMM = "ddd dd/MM/yyyy HH:mm";
        private const string FECHA_FORMATO_DDDD_DDMMMYYYY_HHMM = "dddd dd/MM/yyyy HH:mm";
        private const string PROGRAMACION_ENVIOINMEDIATO = "Envío Inmediato";
        private const string PROGRAMACION_SINPROGRAMACION = "Sin programacion";

        public int NotificacionId { get; set; }
        public string Asunto { get; set; }
        public string Titulo { get; set; }
        public int NotificacionEstadoId { get; set; }
        public DateTime NotificacionEstadoFechaUltimaModificacion { get; set; }
        public int NotificacionEstadoUsuarioIdUltimaModificacion { get; set; }
        public int NotificacionEstadoTipoId { get; set; }
        public string NotificacionEstadoTipoNombre { get; set; }
        public string NotificacionEstadoTipoDescripcion { get; set; }
        public string NotificacionEstadoTipoClave { get; set; }

        public int UsuariosEnviadosCantidad { get; set; }
        public int UsuariosDespachadosCantidad { get; set; }
        public int UsuariosNotificadosCantidad { get; set; }
        public int UsuariosLeidosCantidad { get; set; }
        public int UsuariosFavoritosCantidad { get; set; }

        /// <summary>
        /// Each percentage uses the count of sent users as its base, so a counter above that base
        /// gives a value over 100.
        /// </summary>
        public string UsuariosDespachadosPorcentaje => PorcentajeFormatear(PorcentajeCalcular(UsuariosEnviadosCantidad, UsuariosDespachadosCantidad));
        public string UsuariosNotificadosPorcentaje => PorcentajeFormatear(PorcentajeCalcular(UsuariosEnviadosCantidad, UsuariosNotificadosCantidad));
        public string UsuariosLeidosPorcentaje => PorcentajeFormatear(PorcentajeCalcular(UsuariosEnviadosCantidad, UsuariosLeidosCantidad));
        public string UsuariosFavoritosPorcentaje => PorcentajeFormatear(PorcentajeCalcular(UsuariosEnviadosCantidad, UsuariosFavoritosCantidad));

        /// <summary>
        /// Takes the total first, then the value. A total of 0 returns 0 instead of dividing.
        /// Otherwise the value is promoted to double, so 50 of 200 gives 0.25 and 1 of 3 gives
        /// about 0.333, not integer 0.
        /// </summary>
        private double PorcentajeCalcular(int total, int valor)
        {
            if (total == 0)
            {
                return 0;
            }
            return (valor * 1.0) / total;
        }
        private string PorcentajeFormatear(double porcentaje)
        {
            // Uses the instance's es-AR culture. Field initializers run before any property read,
            // so the culture is already set.
            return porcentaje.ToString(PORCENTAGE_FORMAT, _cultureInfo);
        }

        public DateTime? FechaMensaje { get; set; }
        public DateTime? FechaCreacionMensaje { get; set; }

        public bool TieneFiltroTodos { get; set; }

        /// <summary>
        /// Uses es-ES with the abbreviated weekday, while ProgramacionFechaProgramadaFormateada
        /// uses es-AR and the full weekday name.
        /// </summary>
        public string NotificacionEstadoFechaUltimaModificacionFormateada => NotificacionEstadoFechaUltimaModificacion
            .ToString(FECHA_FORMATO_DDD_DDMMMYYYY_HHMM, CultureInfo.GetCultureInfo("es-ES"));

        private CultureInfo _cultureInfo = new CultureInfo(CULTURE_NAME_ES_AR);

        public List<NotificacionFiltro> Filtros { get; set; }

        /// <summary>
        /// True only for a non-null, non-empty Filtros list.
        /// </summary>
        public bool TieneFiltros
        {
            get
            {
                if (Filtros != null && Filtros.Any())
                {
                    return true;
                }
                return false;
            }
        }
        public bool EsValida { get; set; }
        public string EsValidaMensaje { get; set; }

        /// <summary>
        /// Same rule as NotificacionDto: empty when valid or without a message, otherwise split on
        /// commas with each part trimmed.
        /// </summary>
        public List<string> EsValidaMensajeLista
        {
            get
            {
                if (EsValida)
                {
                    return new List<string>();
                }

                if (string.IsNullOrEmpty(EsValidaMensaje))
                {
                    return new List<string>();
                }

                return EsValidaMensaje.Split(SEPARADOR_COMA_CHAR).Select(x => x.Trim()).ToList();
            }
        }

        /// <summary>
        /// Indica si tiene una programación definida. Si se dispara la pregunta, es que si la notificación está enviada,
        /// el usuario ha definido programación.
        /// </summary>
        public bool TieneProgramacion { get; set; }
        /// <summary>
        /// Within this class, ProgramacionFormateada reads this only after TieneProgramacion is
        /// true.
        /// </summary>
        public bool ProgramacionEnvioInmediato { get; set; }
        public DateTime? ProgramacionFechaProgramada { get; set; }
        public string ProgramacionFechaProgramadaFormateada
        {
            get
            {
                if (ProgramacionFechaProgramada.HasValue)
                {
                    // Full es-AR weekday name, then the date and 24-hour time; empty when there is
                    // no date.
                    return ProgramacionFechaProgramada.Value.ToString(FECHA_FORMATO_DDDD_DDMMMYYYY_HHMM, CultureInfo.GetCultureInfo(CULTURE_NAME_ES_AR));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks run in order. No schedule comes first, then immediate sending even if a date is
        /// also set, then the formatted date. Last is the invalid-date sentence, for a schedule
        /// that is neither immediate nor dated.
        /// </summary>
        public string ProgramacionFormateada
        {
            get
            {
                if (!TieneProgramacion)
                {
                    return PROGRAMACION_SINPROGRAMACION;
                }
                if (ProgramacionEnvioInmediato)
                {
                    return PROGRAMACION_ENVIOINMEDIATO;
                }
                if (ProgramacionFechaProgramada.HasValue)
                {
                    return $"Programada para ser enviada el {ProgramacionFechaProgramadaFormateada}";
                }
                return $"Programada para ser enviada pero la fecha es inválida";
            }
        }
    }
}
