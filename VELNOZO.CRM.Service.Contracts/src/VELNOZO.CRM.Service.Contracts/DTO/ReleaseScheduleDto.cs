using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// All ids and numbers are non-nullable ints, so unset values read 0.
    /// </summary>
    public class ReleaseScheduleDto
    {
        public string DisplayCode { get; set; }
        public int Id { get; set; }
        public int MailinGroupId { get; set; }
        public int MailingTagId { get; set; }
        public int MailingYear { get; set; }
        public int PublicationId { get; set; }
        public int ReleaseMonthNumber { get; set; }
    }
}
