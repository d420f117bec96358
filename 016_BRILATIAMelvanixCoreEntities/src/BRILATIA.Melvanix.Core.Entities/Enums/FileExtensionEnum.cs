/*
 * Converts between MIME content types, file extensions, icon names and numeric codes for seven
 * file kinds (pdf, zip, jpg, jpeg, png, webp, txt). Each method is a switch expression over the
 * private constants. A null argument returns an empty value. Any other value not listed throws
 * ArgumentException. GetExtension and GetContentType are exact inverses, so for example "png" goes
 * to "image/png" and back to "png".
 */
using System;

namespace BRILATIA.Melvanix.Core.Entities.Enums
{
    public static class FileExtensionEnum
    {
        /// <summary>
        /// Each file kind has a content type, an extension without a leading dot and an icon name,
        /// and some kinds also have a numeric code.
        /// </summary>
        private const string PDF_DESCRIPCION = "application/pdf";
        private const string PDF_ALIAS = "pdf";
        private const string PDF_ICON = "file-pdf";
        private const int PDF_CODE = 2;

        private const string ZIP_DESCRIPCION = "application/zip";
        private const string ZIP_ALIAS = "zip";
        private const string ZIP_ICON = "file-zip";

        /// <summary>
        /// "image/jpg" and "image/jpeg" are kept as separate kinds, with extensions jpg and jpeg
        /// and codes 8 and 7, but they share the same icon.
        /// </summary>
        private const string JPG_DESCRIPCION = "image/jpg";
        private const string JPG_ALIAS = "jpg";
        private const string JPG_ICON = "file-jpg";
        private const int JPG_CODE = 8;

        private const string JPEG_DESCRIPCION = "image/jpeg";
        private const string JPEG_ALIAS = "jpeg";
        private const string JPEG_ICON = "file-jpg";
        private const int JPEG_CODE = 7;

        private const string PNG_DESCRIPCION = "image/png";
        private const string PNG_ALIAS = "png";
        private const string PNG_ICON = "file-jpg";
        private const int PNG_CODE = 6;

        private const string WEBP_DESCRIPCION = "image/webp";
        private const string WEBP_ALIAS = "webp";
        private const string WEBP_ICON = "file-jpg";
        private const int WEBP_CODE = 13;

        private const string TXT_DESCRIPCION = "text/plain";
        private const string TXT_ALIAS = "txt";
        private const string TXT_ICON = "file-text";

        /// <summary>
        /// Obtiene la extensión a partir del Content-Type
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static string GetExtension(string contentType)
        {
            // Null gives an empty string instead of an exception, but an empty or unlisted string
            // still reaches the discard arm and throws.
            if (contentType == null)
            {
                return string.Empty;
            }
            // Matching is exact and case-sensitive, so "application/pdf" gives "pdf" while
            // "Application/PDF" or a value with parameters appended throws.
            return contentType switch
            {
                PDF_DESCRIPCION => PDF_ALIAS,
                ZIP_DESCRIPCION => ZIP_ALIAS,
                JPG_DESCRIPCION => JPG_ALIAS,
                JPEG_DESCRIPCION => JPEG_ALIAS,
                PNG_DESCRIPCION => PNG_ALIAS,
                TXT_DESCRIPCION => TXT_ALIAS,
                WEBP_DESCRIPCION => WEBP_ALIAS,
                _ => throw new ArgumentException($"Debe definir una extension para el tipo de contenido {contentType}"),
            };
        }

        /// <summary>
        /// Obtiene el icono para un tipo de fichero a partir de la extensión usada
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static string GetIconFile(string extension)
        {
            if (extension == null)
            {
                return string.Empty;
            }
            // The jpg, jpeg, png and webp extensions all map to the same "file-jpg" icon.
            return extension switch
            {
                PDF_ALIAS => PDF_ICON,
                ZIP_ALIAS => ZIP_ICON,
                JPG_ALIAS => JPG_ICON,
                JPEG_ALIAS => JPEG_ICON,
                PNG_ALIAS => PNG_ICON,
                TXT_ALIAS => TXT_ICON,
                WEBP_ALIAS => WEBP_ICON,
                _ => throw new ArgumentException($"Debe definir una icono para el tipo de contenido {extension}"),
            };
        }

        /// <summary>
        /// Obtiene el Content-Type para un tipo de fichero a partir de la extensión usada
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static string GetContentType(string extension)
        {
            if (extension == null)
            {
                return string.Empty;
            }
            // This is the reverse of the mapping in GetExtension, so any alias produced there maps
            // back to the content type it came from.
            return extension switch
            {
                PDF_ALIAS => PDF_DESCRIPCION,
                ZIP_ALIAS => ZIP_DESCRIPCION,
                JPG_ALIAS => JPG_DESCRIPCION,
                JPEG_ALIAS => JPEG_DESCRIPCION,
                PNG_ALIAS => PNG_DESCRIPCION,
                TXT_ALIAS => TXT_DESCRIPCION,
                WEBP_ALIAS => WEBP_DESCRIPCION,
                _ => throw new ArgumentException($"Debe definir un contentType para el tipo de contenido {extension}"),
            };
        }
        /// <summary>
        /// Obtiene el identificador (Code) asociado al Content-Type
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static int? GetCodeType(string contentType)
        {
            // Null returns null here rather than an empty string, because the result is a nullable
            // int.
            if (contentType == null)
            {
                return null;
            }
            // Only the four image types have codes, so for example "image/webp" gives 13, while
            // "application/pdf", zip and text types throw even though GetExtension accepts them.
            return contentType switch
            {
                JPG_DESCRIPCION => JPG_CODE,
                JPEG_DESCRIPCION => JPEG_CODE,
                PNG_DESCRIPCION => PNG_CODE,
                WEBP_DESCRIPCION => WEBP_CODE,
                _ => throw new ArgumentException($"Debe definir una extension para el tipo de contenido {contentType}"),
            };
        }
    }
}
