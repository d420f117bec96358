/*
 * Adds display-ready date, time and image-presence properties to MelvanixMensaje, each derived
 * from inherited fields on every read.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Extensions
{
    public class MelvanixMensajeExtension : MelvanixMensaje
    {
        /// <summary>
        /// The backslash escapes the d, so this prints the day, a literal "de" and the full month
        /// name in the current culture, for example 05 de marzo under Spanish.
        /// </summary>
        private const string DATE_FORMAT_DDMMYYYY = @"dd \de MMMM";
        private const string DATE_FORMAT_HHmm = "HH:mm";

        public string FechaFormateada 
        {
            get 
            { 
                // Returns an empty string, not null, when Fecha is unset; HoraFormateada does the
                // same.
                return Fecha.HasValue 
                    ? Fecha.Value.ToString(DATE_FORMAT_DDMMYYYY)
                    : "";
            } 
        }

        public string HoraFormateada
        {
            get
            {
                return Fecha.HasValue
                    ? Fecha.Value.ToString(DATE_FORMAT_HHmm)
                    : "";
            }
        }

        public bool TieneImagen
        {
            get
            {
                return !string.IsNullOrEmpty(ValorVarchar1);
            }
        }

    }
}
