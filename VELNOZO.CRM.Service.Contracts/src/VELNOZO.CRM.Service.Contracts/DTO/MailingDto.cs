/*
 * Holds a MailingGroupId with its DisplayName and an IsChecked flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MailingDto
    {
        public string DisplayName { get; set; }
        public bool IsChecked { get; set; }
        public int MailingGroupId { get; set; }
    }
}
