/*
 * User record for paged listing and editing. The login name and email are required, and it also
 * holds activity dates, branch ids, scope ids and optional counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RennoVik.Core.Entities.Enums;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.Core.Entities.Usuario
{
    public class Usuario : PaginadoBase
    {
        public int? UsuarioId { get; set; }

        [Required(ErrorMessage = "El nombre de usuario es obligatorio")]
        public string NombreUsuario { get; set; }

        public string Nombre { get; set; }
        public string Apellido { get; set; }

        /// <summary>
        /// At validation time "{0}" is replaced by the member's display name, which is "Email"
        /// unless a display attribute overrides it.
        /// </summary>
        [Required(ErrorMessage = "El {0} de usuario es obligatorio")]
        public string Email { get; set; }

        public DateTime FechaUltimoLogin { get; set; }

        public DateTime? FechaUltimaActividad { get; set; }

        /// <summary>
        /// Sucursales has no initializer and stays null until it is assigned.
        /// </summary>
        public List<int> Sucursales { get; set; }
        
        public bool Habilitado { get; set; }

        public int? EntidadId { get; set; }
        public int? AmbitoId { get; set; }
        public int? GrupoId { get; set; }
        public bool? IsEliminado { get; set; }
        public int? CantidadSucursales { get; set; }
        public int? CantidadGrupos { get; set; }
    }
}
