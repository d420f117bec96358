/*
 * Request to send a message to zones or neighborhoods, which are given as id arrays, along with a
 * subject, content, reference type and end date.
 */
using System;

namespace RennoVik.Core.Entities.Notification
{
    public class MessageToZoneONeighborhood
    {
        public string Identificador { get; set; }
        public int Identificador1 { get; set; }
        public string Asunto { get; set; }
        public string Contenido { get; set; }
        public int TipoMensajeReferenteId { get; set; }
        public DateTime? FechaHasta { get; set; }
        public string[] ZonesIds { get; set; }
        public string[] NeighborhoodIds { get; set; }
    }
}
