/*
 * One note on a lead: its text and type, the lead and opportunity ids and the lead's name, and the
 * logger's id and name with the logged date. Active is a string, not a bool.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebNotesData
    {
        public string Active { get; set; }
        public int ID { get; set; }
        public int LeadID { get; set; }
        public string LeadName { get; set; }
        public string LoggedByName { get; set; }
        public DateTime LoggedDate { get; set; }
        public int LoggedID { get; set; }
        public string Note { get; set; }
        public string NoteType { get; set; }
        public int OpportunityID { get; set; }
    }
}
