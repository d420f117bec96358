/*
 * A user record with names, email and an optional last-activity time. PropiedadValores starts as
 * an empty set. Lacking DataMember, it is left out of DataContract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRILATIA.Framework.Perfil.Entidades
{
    [DataContract]
    [Serializable]
    public class Usuario
    {
        public Usuario()
        {
            this.PropiedadValores = new HashSet<PropiedadValor>();
        }

        [DataMember]
        public int UsuarioId { get; set; }

        [DataMember]
        public string Nombre { get; set; }

        [DataMember]
        public string Apellido { get; set; }

        [DataMember]
        public DateTime? FechaUltimaActividad { get; set; }

        [DataMember]
        public string NombreUsuario { get; set; }

        [DataMember]
        public string Email { get; set; }

        public virtual ICollection<PropiedadValor> PropiedadValores { get; set; }
    }
}
