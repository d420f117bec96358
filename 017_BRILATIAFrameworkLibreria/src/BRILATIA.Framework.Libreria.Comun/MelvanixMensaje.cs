/*
 * Message model whose id, date and read flag are nullable, so unset values stay null instead of
 * zero, the minimum date or false.
 */
using System;

namespace BRILATIA.Framework.Libreria.Comun
{
    public class MelvanixMensaje
    {
        public int? MensajeId { get; set; }

        public DateTime? Fecha { get; set; }

        public bool? Leido { get; set; }

        public string Asunto { get; set; }

        public string Contenido { get; set; }

        public int? ValorInt1 { get; set; }

        public string ValorVarchar1 { get; set; }

        public string ValorVarchar2 { get; set; }
    }
}
