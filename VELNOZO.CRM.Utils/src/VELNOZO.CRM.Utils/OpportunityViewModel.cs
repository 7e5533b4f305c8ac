using System;

namespace VELNOZO.CRM.Utils
{
    /// <summary>A row of salesheader_opportunity with its latest stage (SQLUtils.getOpportunity...).</summary>
    public class OpportunityViewModel
    {
        /// <summary>
        /// Every property is settable, so a row can be filled column by column; none is validated
        /// here.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// StageID is a plain int and reads 0 when never set, while the lead source IDs can be
        /// null.
        /// </summary>
        public int StageID { get; set; }
        public int? LeadSourceID { get; set; }
        public int? LeadSourceDetailID { get; set; }
        public string Name { get; set; }
        public decimal? Value { get; set; }
        public DateTime? CloseDate { get; set; }
        public bool? Active { get; set; }
        public bool? Closed { get; set; }
        public bool? Won { get; set; }
        public string ContractNum { get; set; }
    }

    /// <summary>A row of opportunity_stages: whether reaching it closes / wins the opportunity.</summary>
    public class OpportunityStagesViewModel
    {
        public bool? Closed { get; set; }
        public bool? Won { get; set; }
    }
}
