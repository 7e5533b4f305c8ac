using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RepsBudgetDTO
    {
        public decimal? Budget1 { get; set; }
        public decimal? Budget10 { get; set; }
        public decimal? Budget11 { get; set; }
        public decimal? Budget12 { get; set; }
        public decimal? Budget2 { get; set; }
        public decimal? Budget3 { get; set; }
        public decimal? Budget4 { get; set; }
        public decimal? Budget5 { get; set; }
        public decimal? Budget6 { get; set; }
        public decimal? Budget7 { get; set; }
        public decimal? Budget8 { get; set; }
        public decimal? Budget9 { get; set; }
        /// <summary>
        /// Stored, not derived from the twelve monthly fields: with Budget1 = 100 and Budget2 = 50
        /// it still reads zero until it is set.
        /// </summary>
        public decimal BudgetTotal { get; set; }
        public string FullName { get; set; }
        public int IDU { get; set; }
        public int? Month { get; set; }
        public string MonthStr { get; set; }
        public int? Product { get; set; }
        public int? UID { get; set; }
        public int? Year { get; set; }
    }
}
