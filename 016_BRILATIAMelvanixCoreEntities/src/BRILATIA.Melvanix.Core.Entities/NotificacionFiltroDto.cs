/*
 * Display row for a notification filter, with its type's name, description and key, an enabled
 * flag, an editable flag, and integer Seleccionado, Fila and TotalFilas values.
 */
using System;
using System.Globalization;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionFiltroDto
    {

        public int NotificacionFiltroId { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }
        /// <summary>
        /// Date only, as day/month/four-digit year in es-ES; the time part of
        /// FechaUltimaModificacion is dropped.
        /// </summary>
        public string FechaFormateada => FechaUltimaModificacion.ToString("dd/MM/yyyy", CultureInfo.GetCultureInfo("es-ES"));
        public int NotificacionFiltroTipoId { get; set; }
        public string NotificacionFiltroTipoNombre { get; set; }
        public string NotificacionFiltroTipoDescripcion { get; set; }
        public string NotificacionFiltroTipoClave { get; set; }
        public bool Habilitado { get; set; }

        public bool EsEditable { get; set; }

        /// <summary>
        /// Seleccionado is an int rather than a bool, so callers compare it to numbers.
        /// </summary>
        public int Seleccionado { get; set; }
        public int Fila { get; set; }
        public int TotalFilas { get; set; }
    }
}
