/*
 * Holds a notification's name, subject, body, recipients string, attachments and images, with
 * audit fields, and derives simple checks from the text fields.
 */
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class Notificacion
    {
        public int? NotificacionId { get; set; }
        public string Nombre { get; set; }
        public string Asunto { get; set; }
        public string Contenido { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public DateTime FechaCreacion { get; set; }
        public int UsuarioIdUltimaModificacion { get; set; }
        /// <summary>
        /// Required only takes effect where a DataAnnotations validator runs; IsValid below does
        /// not check this field.
        /// </summary>
        [Required(ErrorMessage = "La lista de Emails es requerida")]
        public string UsuarioParticulares { get; set; }

        public int? UsuarioId { get; set; }

        public List<Archivo> Archivo { get; set; } = new List<Archivo>();
        public List<Imagen> Imagenes { get; set; } = new List<Imagen>();

        /// <summary>
        /// Valid when both Nombre and Contenido hold a non-whitespace character. For example,
        /// Nombre "  " trims to length 0 and fails.
        /// </summary>
        public bool IsValid => !IsNullOrEmptyOrWhitespace(Nombre) && !IsNullOrEmptyOrWhitespace(Contenido);

        private bool IsNullOrEmptyOrWhitespace(string value)
        {
            return String.IsNullOrEmpty(value) || value.Trim().Length == 0;
        }

        public bool AsuntoEsIgualANombre
        {
            get
            {
                // Compares the trimmed texts. A null Asunto gives false, but Nombre must be
                // non-null whenever Asunto is set, since it is trimmed without a check.
                return Asunto != null && Asunto.Trim() == Nombre.Trim();
            }
        }
    }
}
