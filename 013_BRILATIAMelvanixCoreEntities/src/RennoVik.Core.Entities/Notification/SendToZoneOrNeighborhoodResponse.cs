/*
 * Summarizes a zone-or-neighborhood send batch and computes its counts once in the constructor.
 * Later changes to the list contents do not update them.
 */
using System.Collections.Generic;
using System.Linq;

namespace RennoVik.Core.Entities.Notification
{
    public class SendToZoneOrNeighborhoodResponse
    {
        public List<MessageToZoneONeighborhoodResponse> Responses { get; private set; }
        public List<string> CampaignsNotForApp { get; private set; }
        public SendToZoneOrNeighborhoodResponse(List<MessageToZoneONeighborhoodResponse> responses,
            List<string> campaignsNotForApp)
        {
            this.Responses = responses;
            this.CampaignsNotForApp = campaignsNotForApp;

            // Example: three responses, two sent with 10 and 5 recipients and one rejected with 0,
            // give TotalCount 3, SuccessfulCount 2, RejectCount 1 and TotalSend 15.
            var total = responses.Count();
            var successful = responses.Where(r => r.WasSent).Count();
            var reject = responses.Where(r => !r.WasSent).Count();
            // TotalSend sums RecipientsCount as a long over every response, whether it was sent or
            // not.
            var totalSend = responses.Sum(r => r.RecipientsCount);

            this.TotalCount = total;
            this.SuccessfulCount = successful;
            this.RejectCount = reject;
            this.TotalSend = totalSend;
            this.TotalCampaignsNotForApp = campaignsNotForApp.Count();
        }
        
        public int TotalCount { get; set; }
        public long TotalSend { get; set; }
        public int SuccessfulCount { get; set; }
        public int RejectCount { get; set; }
        public int TotalCampaignsNotForApp { get; set; }
    }
}
