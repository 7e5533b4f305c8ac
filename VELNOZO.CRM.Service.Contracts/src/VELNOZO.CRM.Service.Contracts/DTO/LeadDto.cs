/*
 * Holds a lead's integer Id with company name, contact name and two email strings.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class LeadDto
    {
        public string Companyname { get; set; }
        public string ContactName { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public int Id { get; set; }
    }
}
