/*
 * Holds one opportunity row: client, rep and supervisor ids with their names, stage and lead
 * source ids, a decimal Value, Active, Closed and Won flags, and the creation, stage-change and
 * close dates.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OpportunityListModel
    {
        public bool Active { get; set; }
        public int ClientID { get; set; }
        /// <summary>
        /// CloseDate, DateCreated and StageChanged are non-nullable, so an unset date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CloseDate { get; set; }
        public bool Closed { get; set; }
        public string CompanyName { get; set; }
        public string ContractNum { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// DaysInStage is a stored value; it is not computed from StageChanged here.
        /// </summary>
        public int DaysInStage { get; set; }
        public int ID { get; set; }
        public int LeadSourceDetailID { get; set; }
        public int LeadSourceID { get; set; }
        public string Name { get; set; }
        public int RepID { get; set; }
        public string RepName { get; set; }
        public DateTime StageChanged { get; set; }
        public int StageID { get; set; }
        public int SupervisorID { get; set; }
        public string SupervisorName { get; set; }
        public decimal Value { get; set; }
        public bool Won { get; set; }
    }
}
