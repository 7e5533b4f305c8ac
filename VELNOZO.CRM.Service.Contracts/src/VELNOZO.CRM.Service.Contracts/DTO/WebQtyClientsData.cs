/*
 * Three integer counts side by side: clients, leads and meetings.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebQtyClientsData
    {
        public int QClients { get; set; }
        public int QLeads { get; set; }
        public int QMeetings { get; set; }
    }
}
