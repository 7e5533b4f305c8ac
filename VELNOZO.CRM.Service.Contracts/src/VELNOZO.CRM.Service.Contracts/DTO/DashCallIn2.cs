/*
 * Holds one row of lead data keyed by int lead_id: company, contact, phone, city, source, stage,
 * notes, meeting_result and logby strings. The four dates, date_assigned, date_logged,
 * meeting_date and noted_d, are nullable, so a row that lacks one keeps null instead of
 * DateTime.MinValue.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DashCallIn2
    {
        public string city { get; set; }
        public string company_name { get; set; }
        public string contact { get; set; }
        public DateTime? date_assigned { get; set; }
        public DateTime? date_logged { get; set; }
        public int lead_id { get; set; }
        public string logby { get; set; }
        public DateTime? meeting_date { get; set; }
        public string meeting_result { get; set; }
        public DateTime? noted_d { get; set; }
        public string notes { get; set; }
        public string phone { get; set; }
        public string source { get; set; }
        public string stage { get; set; }
    }
}
