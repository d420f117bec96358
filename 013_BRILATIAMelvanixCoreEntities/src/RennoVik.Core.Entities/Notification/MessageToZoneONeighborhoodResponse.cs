/*
 * Send result for one message. The constructor copies the request fields and adds WasSent and
 * RecipientsCount, which stay false and 0 until set.
 */
namespace RennoVik.Core.Entities.Notification
{
    public class MessageToZoneONeighborhoodResponse : MessageToZoneONeighborhood
    {
        public bool WasSent { get; set; }
        public long RecipientsCount { get; set; }
        public MessageToZoneONeighborhoodResponse(MessageToZoneONeighborhood message)
        {
            Identificador = message.Identificador;
            Identificador1 = message.Identificador1;
            Asunto = message.Asunto;
            Contenido = message.Contenido;
            TipoMensajeReferenteId = message.TipoMensajeReferenteId;
            // The id arrays are assigned by reference, so the request and the response share the
            // same arrays.
            ZonesIds = message.ZonesIds;
            NeighborhoodIds = message.NeighborhoodIds;
            
        }
    }
}
