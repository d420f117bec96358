/*
 * Image record for a notification, with path, full path, file name, content type, a TieneImagen
 * flag and audit fields. FechaEliminacion is null unless a deletion time is set.
 */
using System;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class NotificacionImagen
    {
        public int NotificacionImagenId { get; set; }
        public int NotificacionId { get; set; }
        public string Path { get; set; }
        public string PathCompleto { get; set; }
        public string NombreArchivo { get; set; }
        public int ContentTypeId { get; set; }
        public string ContentType { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public DateTime? FechaEliminacion { get; set; }
        public bool TieneImagen { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }       
    }
}
