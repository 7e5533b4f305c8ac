/*
 * Carries one activity as plain settable properties: its own fields, a nested ActivityDetails
 * object with the contact data and a WebMeetingsPprData object. There is no logic, so each value
 * is whatever the code that fills it sets.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ActivityInfo
    {
        public string ActivityActive { get; set; }
        public string ActivityApStatus { get; set; }
        /// <summary>
        /// Nullable, unlike ActivityID and OpportunityID, which read as 0 when left unset.
        /// </summary>
        public DateTime? ActivityDate { get; set; }
        public int ActivityID { get; set; }
        public string ActivityProbability { get; set; }
        public string ActivityRep { get; set; }
        public string ActivityResult { get; set; }
        public int? ActivityResultID { get; set; }
        public string ActivityType { get; set; }
        public ActivityDetails Details { get; set; }
        public int OpportunityID { get; set; }
        public WebMeetingsPprData Ppr { get; set; }

        public class ActivityDetails
        {
            public string Address { get; set; }
            public string CallIn { get; set; }
            public string CompanyName { get; set; }
            public string Contact { get; set; }
            public string LastSalesNote { get; set; }
            public int LeadID { get; set; }
            public string LogName { get; set; }
            public string Phone { get; set; }
            public string Source { get; set; }
        }
    }
}
