/*
 * Groups two article lists: last-moment notices and scheduled outages.
 */
using System.Collections.Generic;
using Welreno.Api.Client.Entities;

namespace RennoVik.Core.Entities 
{
    public class ServiceStatus {

        public List<Article> LastMoment { get; set; }
        public List<Article> ScheduledOutages { get; set; }
        
    }
}
