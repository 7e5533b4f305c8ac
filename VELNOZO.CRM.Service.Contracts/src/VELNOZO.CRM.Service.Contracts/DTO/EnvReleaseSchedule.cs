/*
 * Holds one schedule row for a mailing: campaign, panel, stage, issue number, year, counts,
 * sign-off dates and the mailing date. Activated is a bool and Active a string, and they are set
 * independently. Circ and ScheduleCirc are separate int counts. IssueNum is nullable, while the
 * other ints read 0 when unset.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvReleaseSchedule
    {
        public bool Activated { get; set; }
        public string Active { get; set; }
        public string Camp { get; set; }
        public int Circ { get; set; }
        public DateTime? E_SignOff { get; set; }
        public int ID { get; set; }
        public DateTime? I_SignOff { get; set; }
        public DateTime? InsetingDate { get; set; }
        public int? IssueNum { get; set; }
        public int MailingID { get; set; }
        public string MailingName { get; set; }
        public DateTime? MailinggDate { get; set; }
        public string Panel { get; set; }
        public int ScheduleCirc { get; set; }
        public int StageID { get; set; }
        public string StageName { get; set; }
        public int Year { get; set; }
    }
}
