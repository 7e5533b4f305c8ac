/*
 * Has the same shape as DashMyClientDTO, but with source_details_gr in place of source and stage.
 * lead_id is an int and date_assigned is nullable.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DashMyLeadsDTO
    {
        public string category { get; set; }
        public string company_name { get; set; }
        public string contact { get; set; }
        public DateTime? date_assigned { get; set; }
        public int lead_id { get; set; }
        public string source_details { get; set; }
        public string source_details_gr { get; set; }
        public string status { get; set; }
    }
}
