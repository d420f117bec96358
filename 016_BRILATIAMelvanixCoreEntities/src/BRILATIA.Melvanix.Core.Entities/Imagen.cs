/*
 * Carries one image and its metadata: title, content type, order, visibility, language, a PointF
 * middle point, size and the uploading user. The bytes can travel raw in Content or as text in
 * ContentBase64, and the hash can travel in HashFile or in HashFileInBase64. Nothing here keeps
 * either pair in step.
 */
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class Imagen
    {
        public int ImageId { get; set; }

        public string Title { get; set; }

        public string ContentType { get; set; }

        public int FileTypeId { get; set; }

        public DateTime UploadDate { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }

        public bool Visible { get; set; }

        public string CodeLanguage { get; set; }

        public PointF PointMiddle { get; set; }

        public DateTime DateLastModified { get; set; }

        public int UserId { get; set; }

        public int? FileId { get; set; }
        public byte[] Content { get; set; }
        public string ContentBase64 { get; set; }

        public string HashFileInBase64 { get; set; }

        public byte[] HashFile { get; set; }

        public Guid? FileStreamGuid { get; set; }
        public string FileUrlTemporal { get; set; }
        public string Epigraph { get; set; } // Epigrafe

        public double Height { get; set; }

        public double Width { get; set; }

        /// <summary>
        /// Both start non-null, so callers can add to Files or set File's members without a null
        /// check.
        /// </summary>
        public List<Archivo> Files { get; set; } = new List<Archivo>();
        public Archivo File { get; set; } = new Archivo();
    }
}
