/*
 * Bundles contact info, a sales header and a list of DigitalOrderDTO lines. Each starts null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DigitalSales
    {
        public ContactInfo ClientInfo { get; set; }
        public List<DigitalOrderDTO> SalesDetails { get; set; }
        public SHInfo SalesHeaderInfo { get; set; }
    }
}
