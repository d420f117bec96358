using BRILATIA.Framework.Membresia.Entidades.Interfaces;
using System;
using System.Collections.Generic;

namespace BRILATIA.Framework.Membresia.Entidades
{
    /// <summary>
    /// Clase con los datos de un usuario.
    /// </summary>
    public class Usuario : IUsuario
    {
        /// <summary>
        /// Identificador unico del usuario.
        /// </summary>
        public int UsuarioId { get; set; }
        /// <summary>
        /// El nombre de usuario
        /// </summary>
        public string NombreUsuario { get; set; }
        /// <summary>
        /// El nombre del usuario.
        /// </summary>
        public string Nombre { get; set; }
        /// <summary>
        /// El apellido del usuario.
        /// </summary>
        public string Apellido { get; set; }
        /// <summary>
        /// El email del usuario.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// La fecha del último login
        /// </summary>
        public DateTime FechaUltimoLogin { get; set; }
        /// <summary>
        /// La fecha de la última actividad.
        /// </summary>
        public DateTime FechaUltimaActividad { get; set; }
        /// <summary>
        /// La clase con la membresía del usuario
        /// </summary>
        public IMembresia Membresia { get; set; }
        /// <summary>
        /// Los permisos del usuario.
        /// </summary>
        public List<Permiso> Permisos { get; set; }
        /// <summary>
        /// El Id de la entidad del usuario.
        /// </summary>
        public int EntidadId { get; set; }
		/// <summary>
		/// Saber si el usuario ha sido eliminado o no
		/// </summary>
		public bool? IsEliminado { get; set; }
    }
}
