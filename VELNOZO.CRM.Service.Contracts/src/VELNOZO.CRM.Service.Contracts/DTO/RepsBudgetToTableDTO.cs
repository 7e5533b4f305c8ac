using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RepsBudgetToTableDTO
    {
        /// <summary>
        /// Nullable, while Month, Product, UserID and Year read 0 when unset.
        /// </summary>
        public decimal? Budget { get; set; }
        public int Month { get; set; }
        public int Product { get; set; }
        public int UserID { get; set; }
        public int Year { get; set; }
    }
}
