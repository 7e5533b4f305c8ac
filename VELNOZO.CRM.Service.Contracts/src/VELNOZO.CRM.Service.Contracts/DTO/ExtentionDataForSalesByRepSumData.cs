/*
 * Holds one per-rep sum: REP and RepName text, a string Flag and a decimal total Tot.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExtentionDataForSalesByRepSumData
    {
        public string Flag { get; set; }
        public string REP { get; set; }
        public string RepName { get; set; }
        public decimal Tot { get; set; }
    }
}
