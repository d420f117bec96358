/*
 * Describes a message as delivered to one user. It holds the ids of the user link, the message and
 * an optional parent, plus the recipient, the date and the read and notified flags. It also
 * carries the type, subject and content, and generic slots: one string identifier, three int
 * identifiers, and three values each for int, long, string, decimal, date, bool and JSON text. The
 * slot names match the DataTable columns built for NotificacionFiltroAjuste.
 */
using BRILATIA.Melvanix.Core.Entities.Enums;
using System;

namespace BRILATIA.Melvanix.Core.Entities.Interfaces
{
    public interface IMensaje
    {
        long MensajeUsuarioId { get; set; }
        //Cabeceras para creación de mensaje
        long MensajeId { get; set; }
        int? MensajePadreId { get; set; }
        //Datos para el mensajeUsuario
        int UsuarioId { get; set; }
        DateTime? Fecha { get; set; }
        bool? Leido { get; set; }
        bool? Notificado { get; set; }

        int? TipoMensajeReferenteId { get; set; }
        /// <summary>
        /// The type is read-only, and since MensajeTipoEnum cannot be subclassed from outside, an
        /// implementation can only return Notificacion, Aviso or null.
        /// </summary>
        MensajeTipoEnum MensajeTipo { get; }
        string Asunto { get; set; }
        string Contenido { get; set; }
        string Identificador { get; set; }
        int? Identificador1 { get; set; }
        int? Identificador2 { get; set; }
        int? Identificador3 { get; set; }
        int? ValorInt1 { get; set; }
        int? ValorInt2 { get; set; }
        int? ValorInt3 { get; set; }
        long? ValorBigInt1 { get; set; }
        long? ValorBigInt2 { get; set; }
        long? ValorBigInt3 { get; set; }
        string ValorVarchar1 { get; set; }
        string ValorVarchar2 { get; set; }
        string ValorVarchar3 { get; set; }
        decimal? ValorDecimal1 { get; set; }
        decimal? ValorDecimal2 { get; set; }
        decimal? ValorDecimal3 { get; set; }
        DateTime? ValorFecha1 { get; set; }
        DateTime? ValorFecha2 { get; set; }
        DateTime? ValorFecha3 { get; set; }
        bool? ValorBit1 { get; set; }
        bool? ValorBit2 { get; set; }
        bool? ValorBit3 { get; set; }
        string ValorJson1 { get; set; }
        string ValorJson2 { get; set; }
        string ValorJson3 { get; set; }
    }
}
