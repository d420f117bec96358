/*
 * Extends Archivo with a machine id and an image URL string.
 */
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities 
{
    public class ArchivoDTO : Archivo 
    {
        public int MaquinaId { get; set; }   
        public string UrlImagen { get; set; } 
    }
}
