/*
 * Holds one inbound sales row as eight strings: company, city, rep, manager, stage, tags, last
 * note and date assigned. DateAssigned is text, so sorting on it orders characters, not dates.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class InboundSalesDTO
    {
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string DateAssigned { get; set; }
        public string LastNote { get; set; }
        public string Manager { get; set; }
        public string Rep { get; set; }
        public string Stage { get; set; }
        public string Tags { get; set; }
    }
}
