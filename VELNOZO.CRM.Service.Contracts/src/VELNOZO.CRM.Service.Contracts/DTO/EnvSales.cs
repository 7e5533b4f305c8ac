/*
 * Bundles contact info, a sales header and a list of EnvelopsOrder lines, in the same shape as
 * CoverSales and DigitalSales.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvSales
    {
        public ContactInfo ClientInfo { get; set; }
        public List<EnvelopsOrder> SalesDetails { get; set; }
        public SHInfo SalesHeaderInfo { get; set; }
    }
}
