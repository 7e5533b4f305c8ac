/*
 * One meeting: lead, opportunity and user ids, a non-nullable MeetingTime, a Result code, and
 * status and type text. Ppr holds an optional WebMeetingsPprData and is null until assigned.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebMeetingsData
    {
        public int LeadID { get; set; }
        public DateTime MeetingTime { get; set; }
        public int OpportunityID { get; set; }
        public WebMeetingsPprData Ppr { get; set; }
        public int Result { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public int UserID { get; set; }
    }
}
