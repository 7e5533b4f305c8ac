/*
 * Holds one search hit: company, address, city, rep code and name, stage, status name and
 * last_activity. Every member is a string, so no dates or ids are typed here.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class GlobalSearch
    {
        public string Addr { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string REP { get; set; }
        public string REPName { get; set; }
        public string Stage { get; set; }
        public string last_activity { get; set; }
        public string statusName { get; set; }
    }
}
