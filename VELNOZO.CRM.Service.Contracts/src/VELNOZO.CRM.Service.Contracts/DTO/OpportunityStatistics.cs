/*
 * Holds totals per stage: StageID and StageName, whether the stage is closed or won, the
 * opportunity count, a decimal TotalValue, and AvgDaysOpen as an int with no fractional part.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OpportunityStatistics
    {
        public int AvgDaysOpen { get; set; }
        public bool StageClosed { get; set; }
        public int StageID { get; set; }
        public string StageName { get; set; }
        public bool StageWon { get; set; }
        public int TotalOpportunity { get; set; }
        public decimal TotalValue { get; set; }
    }
}
