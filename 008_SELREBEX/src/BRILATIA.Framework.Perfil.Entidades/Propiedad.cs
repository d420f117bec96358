/*
 * A named property whose per-user values gather in Valores, which starts as an empty set; Valores
 * is not a data contract member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRILATIA.Framework.Perfil.Entidades
{
    [DataContract]
    [Serializable]
    public class Propiedad
    {
        public Propiedad()
        {
            this.Valores = new HashSet<PropiedadValor>();
        }

        [DataMember]
        public int PropiedadId { get; set; }

        [DataMember]
        public string Nombre { get; set; }

        public string NombreSinPrefijo
        {
            get
            {
                // Returns the text after the last dot, e.g. "a.b.Color" gives pos 3 and "Color". A
                // name without a dot comes back whole. Nombre must not be null.
                var pos = Nombre.LastIndexOf('.');
                if (pos > -1 && pos < Nombre.Length)
                {
                    return Nombre.Substring(pos + 1);
                }
                else
                {
                    return Nombre;
                }
            }
        }

        public virtual ICollection<PropiedadValor> Valores { get; set; }
    }
}
