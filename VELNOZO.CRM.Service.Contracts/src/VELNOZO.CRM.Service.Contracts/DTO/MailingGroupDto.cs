/*
 * Holds one mailing group: ids for the group and the publication, a name and year, the release
 * month as both text and a number, and a string MailingActive flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MailingGroupDto
    {
        public string MailingActive { get; set; }
        public int MailingGroupId { get; set; }
        public string MailingName { get; set; }
        public int MailingYear { get; set; }
        public int PublicationId { get; set; }
        public string ReleaseMonth { get; set; }
        public int ReleaseMonthNumber { get; set; }
    }
}
