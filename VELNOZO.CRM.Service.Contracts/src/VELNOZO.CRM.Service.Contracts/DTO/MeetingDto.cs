/*
 * Holds one meeting row: lead, company, contact and phone details, the rep's full name and the
 * SelectedRep object, probability, type and status text, and the meeting time twice, as TimeDate
 * and TimeDateUtc.
 */
using System;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MeetingDto
    {
        public string Active { get; set; }
        public string AppStatus { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string Contactname { get; set; }
        public string FullName { get; set; }
        public int LeadId { get; set; }
        public int LoggedBy { get; set; }
        public int MeetingId { get; set; }
        public int MeetingResID { get; set; }
        public string Phone { get; set; }
        public int Probability { get; set; }
        public user SelectedRep { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// TimeDate and TimeDateUtc are separate non-nullable DateTime values. Nothing here
        /// converts one into the other, so the code that fills them sets each one.
        /// </summary>
        public DateTime TimeDate { get; set; }
        public DateTime TimeDateUtc { get; set; }
        public string Type { get; set; }
    }
}
