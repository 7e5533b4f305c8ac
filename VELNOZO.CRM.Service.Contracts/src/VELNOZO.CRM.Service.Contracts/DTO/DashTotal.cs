/*
 * Holds a named row of three decimal totals: CurrMonth, YTD and YTD_1.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DashTotal
    {
        public decimal CurrMonth { get; set; }
        public string Name { get; set; }
        public decimal YTD { get; set; }
        public decimal YTD_1 { get; set; }
    }
}
