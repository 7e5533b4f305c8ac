/*
 * A meeting row for display. Alongside the ids, time, Result code, status and type, it holds
 * ResultSTR, the lead's name, contact, city and phone, and the user's full and short names, but no
 * Ppr data. MeetingTime is not nullable, so an unset one is DateTime.MinValue.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebMeetingsDataByLeadID
    {
        public string City { get; set; }
        public string ContactName { get; set; }
        public int ID { get; set; }
        public int LeadID { get; set; }
        public string LeadName { get; set; }
        public DateTime MeetingTime { get; set; }
        public int OpportunityID { get; set; }
        public string Phone { get; set; }
        public int Result { get; set; }
        public string ResultSTR { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string UserShortName { get; set; }
    }
}
