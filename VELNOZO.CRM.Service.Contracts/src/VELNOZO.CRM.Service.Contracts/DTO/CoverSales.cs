/*
 * Bundles contact info, a sales header and a list of CoversOrder lines. None is created by
 * default, so each starts null.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoverSales
    {
        public ContactInfo ClientInfo { get; set; }
        public List<CoversOrder> SalesDetails { get; set; }
        public SHInfo SalesHeaderInfo { get; set; }
    }
}
