/*
 * One user's value for one property, tied by PropiedadId and UsuarioId; byte content lives in
 * ValorBinario, and the virtual links are not data contract members.
 */
using System;
using System.Runtime.Serialization;

namespace BRILATIA.Framework.Perfil.Entidades
{
    [DataContract]
    [Serializable]
    public class PropiedadValor
    {
        [DataMember]
        public int PropiedadValorId { get; set; }

        [DataMember]
        public int PropiedadId { get; set; }

        [DataMember]
        public int UsuarioId { get; set; }

        [DataMember]
        public string Valor { get; set; }

        public virtual ValorBinario ValorBinario { get; set; }

        public virtual Propiedad Propiedad { get; set; }

        public virtual Usuario Usuario { get; set; }
    }
}
