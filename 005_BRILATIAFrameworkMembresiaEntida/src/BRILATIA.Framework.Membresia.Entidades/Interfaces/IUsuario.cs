using System;
using System.Collections.Generic;

namespace BRILATIA.Framework.Membresia.Entidades.Interfaces
{
    /// <summary>
    /// Interfaz de un usuario
    /// </summary>
    public interface IUsuario
    {
        /// <summary>
        /// Id unico que identifica al usuario
        /// </summary>
        int UsuarioId { get; set; }
        /// <summary>
        /// Nombre de usuario
        /// </summary>
        string NombreUsuario { get; set; }
        /// <summary>
        /// Nombres del usuario
        /// </summary>
        string Nombre { get; set; }
        /// <summary>
        /// Apellidos del usuario
        /// </summary>
        string Apellido { get; set; }
        /// <summary>
        /// Email del usuario
        /// </summary>
        string Email { get; set; }
        /// <summary>
        /// El id de la entidad del usuario
        /// </summary>
        int EntidadId { get; set; }
        /// <summary>
        /// Ultima vez que el usuario se logueo
        /// </summary>
        DateTime FechaUltimoLogin { get; set; }
        /// <summary>
        /// Ultima vez que el usuario tuvo actividad.
        /// </summary>
        DateTime FechaUltimaActividad { get; set; }
        /// <summary>
        /// La interfaz de la membresia del usuario
        /// </summary>
        IMembresia Membresia { get; set; }
        /// <summary>
        /// Los permisos del usuario.
        /// </summary>
        List<Permiso> Permisos { get; set; }
        /// <summary>
        /// Saber si el usuario ha sido eliminado o no
        /// </summary>
        bool? IsEliminado { get; set; }
    }
}
