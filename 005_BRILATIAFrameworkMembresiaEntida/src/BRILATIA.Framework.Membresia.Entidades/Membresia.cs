/*
 * Pure data carrier: each property is a plain auto-property with no logic, so nothing here hashes
 * passwords, counts failed attempts or checks flags. The code that fills and reads it gives these
 * values their meaning.
 */
using BRILATIA.Framework.Membresia.Entidades.Interfaces;
using System;

namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase con la membresía de un usuario.
    /// </summary>
    public class Membresia : IMembresia
    {
        public int UsuarioId { get; set; }
        /// <summary>
        /// Arrays are references, so after assignment the caller and this object share the same
        /// bytes.
        /// </summary>
        public byte[] Salt { get; set; }
        public byte[] Password { get; set; }
        public bool Verificado { get; set; }
        public Guid? Verificador { get; set; }
        public DateTime? FechaCaducidad { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaUltimoLogin { get; set; }
        public bool Habilitado { get; set; }
        public bool Bloqueado { get; set; }
        public bool SolicitarCambioPassword { get; set; }
        public string PreguntaSecreta { get; set; }
        public string PreguntaSecretaRespuesta { get; set; }
        public int IntentoFallidoLoginCantidad { get; set; }
        /// <summary>
        /// Non-nullable DateTime properties such as this one read as DateTime.MinValue when never
        /// set, while the nullable dates read as null.
        /// </summary>
        public DateTime IntentoFallidoLoginVentana { get; set; }
        public int IntentoFallidoPreguntaCantidad { get; set; }
        public DateTime IntentoFallidoPreguntaVentana { get; set; }
        public string RecuperarToken { get; set; }
        public DateTime? RecuperarFecha { get; set; }
        public DateTime? FechaUltimaModificacion { get; set; }
        public int? UsuarioIdUltimaModificacion { get; set; }

        public void Armar()
        {
        }
    }
}
