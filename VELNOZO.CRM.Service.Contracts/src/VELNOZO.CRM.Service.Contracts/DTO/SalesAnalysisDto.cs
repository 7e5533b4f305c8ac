using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SalesAnalysisDto
    {
        /// <summary>
        /// AssignedTo reads 0 when unset; FName and LName stay null.
        /// </summary>
        public int AssignedTo { get; set; }
        public string FName { get; set; }
        public string LName { get; set; }
    }
}
