/*
 * Row for a notification list. It holds the id, the name, the current state with its type and
 * change time, a validity flag with a comma-separated message, and image file data.
 * FechaFormateada and EsValidaMensajeLista turn the stored values into display forms, using the
 * constants at the top.
 */
using BRILATIA.Melvanix.Core.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionDto
    {
        private const char SEPARADOR_COMA_CHAR = ',';
        private const string FECHA_FORMATO_DDMMYYYY = "dd/MM/yyyy";
        private const string FECHA_FORMATO_DDMMYYYY_HHMM = "dd/MM/yyyy HH:mm";
        private const string CULTURA_ES_ES = "es-ES";

        public int NotificacionId { get; set; }

        public string Nombre { get; set; }
        public int NotificacionEstadoId { get; set; }
        /// <summary>
        /// This is a byte here, while NotificacionResumen holds the same state type id as an int.
        /// </summary>
        public byte NotificacionEstadoTipoId { get; set; }
        public string NotificacionEstadoTipoNombre { get; set; }
        public string NotificacionEstadoTipoDescripcion { get; set; }
        public string NotificacionEstadoTipoClave { get; set; }
        public DateTime NotificacionEstadoFechaUltimaModificacion { get; set; }
        public int NotificacionEstadoUsuarioIdModificacion { get; set; }
        /// <summary>
        /// Formats as two-digit day, two-digit month, four-digit year and 24-hour time in es-ES,
        /// computed again on each read.
        /// </summary>
        public string FechaFormateada => NotificacionEstadoFechaUltimaModificacion.ToString(FECHA_FORMATO_DDMMYYYY_HHMM, CultureInfo.GetCultureInfo(CULTURA_ES_ES));
        public bool EsValida { get; set; }
        public string EsValidaMensaje { get; set; }

        public string PathCompleto { get; set; }
        public string Path { get; set; }
        public string NombreArchivo { get; set; }
        public DateTime? FechaEliminacion { get; set; }
        public bool TieneImagen { get; set; }
        public bool TieneFiltroTodos { get; set; }

        /// <summary>
        /// Empty when the row is valid or has no message. Otherwise the message is split on commas
        /// and each part trimmed: "Falta asunto, Falta imagen" gives two items, and "a,,b" keeps an
        /// empty middle item.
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
    }
}
