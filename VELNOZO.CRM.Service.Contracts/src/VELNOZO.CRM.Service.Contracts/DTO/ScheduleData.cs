using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ScheduleData
    {
        /// <summary>
        /// Active is a string, not a bool, so compare its text.
        /// </summary>
        public string Active { get; set; }
        public string Camp { get; set; }
        public int MailingID { get; set; }
    }
}
