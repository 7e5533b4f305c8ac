/*
 * Holds a MagTagID and a MagTagName beside a MailingGroupId.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MagTagReleaseDto
    {
        public int MagTagID { get; set; }
        public string MagTagName { get; set; }
        public int MailingGroupId { get; set; }
    }
}
