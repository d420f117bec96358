/*
 * Represents one message for one user and implements IMensaje. It holds ids for the per-user row,
 * the message and an optional parent, read and notified flags, subject and body, sender and
 * recipient details, and generic typed value slots. MensajeTipo is the only computed member; it
 * maps TipoMensajeReferenteId onto MensajeTipoEnum.
 */
using BRILATIA.Melvanix.Core.Entities.Enums;
using BRILATIA.Melvanix.Core.Entities.Interfaces;
using System;

namespace BRILATIA.Melvanix.Core.Entities
{
    public class Mensaje : IMensaje
    {
        public long MensajeUsuarioId { get; set; }
        public long MensajeId { get; set; }
        public int? MensajePadreId { get; set; }
        public int UsuarioId { get; set; }
        public DateTime? Fecha { get; set; }
        /// <summary>
        /// Leido and Notificado are nullable, so each has three states: true, false and null.
        /// </summary>
        public bool? Leido { get; set; }
        public bool? Notificado { get; set; }
        public int? TipoMensajeReferenteId { get; set; }

        /// <summary>
        /// Derived on each read. It is null when no referent type id is set; 1 gives Notificacion
        /// and 2 gives Aviso. Any other id, such as 3, throws ArgumentException, so reading this
        /// property on such a message fails rather than returning null.
        /// </summary>
        public MensajeTipoEnum? MensajeTipo
        {
            get
            {
                int id;

                if (TipoMensajeReferenteId.HasValue)
                {
                    id = TipoMensajeReferenteId.Value;
                    switch (id)
                    {
                        case 1:
                            return MensajeTipoEnum.Notificacion;
                        case 2:
                            return MensajeTipoEnum.Aviso;
                        default:
                            throw new ArgumentException($"TipoMensajeReferenteId not found");
                    }
                }

                return null;
            }
        }

        public string Asunto { get; set; }
        public string Contenido { get; set; }
        public string Identificador { get; set; }
        public int? Identificador1 { get; set; }
        public int? Identificador2 { get; set; }
        public int? Identificador3 { get; set; }

        /// <summary>
        /// Generic slots, three of each type: int, long, string, decimal, date, bool and JSON text.
        /// This class gives them no meaning of its own.
        /// </summary>
        public int? ValorInt1 { get; set; }
        public int? ValorInt2 { get; set; }
        public int? ValorInt3 { get; set; }
        public long? ValorBigInt1 { get; set; }
        public long? ValorBigInt2 { get; set; }
        public long? ValorBigInt3 { get; set; }
        public string ValorVarchar1 { get; set; }
        public string ValorVarchar2 { get; set; }
        public string ValorVarchar3 { get; set; }
        public decimal? ValorDecimal1 { get; set; }
        public decimal? ValorDecimal2 { get; set; }
        public decimal? ValorDecimal3 { get; set; }
        public DateTime? ValorFecha1 { get; set; }
        public DateTime? ValorFecha2 { get; set; }
        public DateTime? ValorFecha3 { get; set; }
        public bool? ValorBit1 { get; set; }
        public bool? ValorBit2 { get; set; }
        public bool? ValorBit3 { get; set; }
        public string ValorJson1 { get; set; }
        public string ValorJson2 { get; set; }
        public string ValorJson3 { get; set; }


        /// <summary>
        /// Sender and recipient details sit on the message as plain values. Only the recipient has
        /// a NombreUsuario. Both enabled flags are non-nullable and default to false when unset.
        /// </summary>
        public int RemitenteUsuarioId { get; set; }
        public string RemitenteNombre { get; set; }
        public string RemitenteApellido { get; set; }
        public bool RemitenteHabilitado { get; set; }
        public int DestinatarioUsuarioId { get; set; }
        public string DestinatarioNombre { get; set; }
        public string DestinatarioApellido { get; set; }
        public string DestinatarioNombreUsuario { get; set; }
        public bool DestinatarioHabilitado { get; set; }
    }
}
