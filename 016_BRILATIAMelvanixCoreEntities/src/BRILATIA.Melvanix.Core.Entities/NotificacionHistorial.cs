/*
 * One history entry for a notification: which identifier changed, its type, the history kind and
 * the user who made the change. Two display strings are built from those fields.
 */
using System;
using System.Globalization;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionHistorial
    {
        public int NotificacionId { get; set; }
        public int IdentificadorId { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }
        public int IdentificadorTipoId { get; set; }
        public string IdentificadorTipoNombre { get; set; }
        public string IdentificadorTipoDescripcion { get; set; }
        public string IdentificadorTipoClave { get; set; }
        public int HistorialTipoId { get; set; }
        public string HistorialTipoDescripcion { get; set; }
        public string UsuarioNombre { get; set; }
        public string UsuarioApellido { get; set; }
        public string UsuarioNombreUsuario { get; set; }
        public string UsuarioEmail { get; set; }
        /// <summary>
        /// Abbreviated es-ES weekday name, then the date and 24-hour time.
        /// </summary>
        public string FechaUltimaModificacionFormateada => FechaUltimaModificacion
            .ToString("ddd dd/MM/yyyy HH:mm", CultureInfo.GetCultureInfo("es-ES"));
        /// <summary>
        /// Plain concatenation with a space. Null parts become empty, so a missing name and surname
        /// give a lone space.
        /// </summary>
        public string NombreApellidoFormateada => UsuarioNombre + " " + UsuarioApellido;
    }
}
