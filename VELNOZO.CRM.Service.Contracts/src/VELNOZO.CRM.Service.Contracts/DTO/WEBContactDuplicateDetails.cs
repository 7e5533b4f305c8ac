/*
 * Describes one matching contact: id, company, contact name, address, city, phone, rep and stage
 * as text. ClientDate is nullable and stays null when unset.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBContactDuplicateDetails
    {
        public string Addr { get; set; }
        public string City { get; set; }
        public DateTime? ClientDate { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public int ID { get; set; }
        public string Phone { get; set; }
        public string Rep { get; set; }
        public string Stage { get; set; }
    }
}
