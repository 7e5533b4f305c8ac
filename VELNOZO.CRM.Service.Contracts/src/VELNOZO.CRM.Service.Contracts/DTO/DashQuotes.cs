/*
 * Holds one quote row tied to a lead and company, with name, stage, notes and terms. SubT is a
 * decimal and probability an int, so both read 0 when unset. closing_date, date_assigned,
 * date_created, date_modified and presentation_date are nullable, so a missing date stays null.
 * stage and quote_stage are separate strings beside the int stage_id.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DashQuotes
    {
        public int ID { get; set; }
        public decimal SubT { get; set; }
        public string active { get; set; }
        public string add_terms { get; set; }
        public DateTime? closing_date { get; set; }
        public string company_name { get; set; }
        public DateTime? date_assigned { get; set; }
        public DateTime? date_created { get; set; }
        public DateTime? date_modified { get; set; }
        public int lead_id { get; set; }
        public string notes { get; set; }
        public DateTime? presentation_date { get; set; }
        public int probability { get; set; }
        public string quote_name { get; set; }
        public string quote_stage { get; set; }
        public string stage { get; set; }
        public int stage_id { get; set; }
    }
}
