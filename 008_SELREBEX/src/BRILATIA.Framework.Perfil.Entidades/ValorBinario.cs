/*
 * Byte content of one PropiedadValor, keyed by that value's PropiedadValorId and kept apart from
 * its text Valor.
 */
using System;
using System.Runtime.Serialization;

namespace BRILATIA.Framework.Perfil.Entidades
{
    [DataContract]
    [Serializable]
    public class ValorBinario
    {
        [DataMember]
        public int PropiedadValorId { get; set; }

        [DataMember]
        public byte[] Valor { get; set; }

        public virtual PropiedadValor PropiedadValor { get; set; }
    }
}
