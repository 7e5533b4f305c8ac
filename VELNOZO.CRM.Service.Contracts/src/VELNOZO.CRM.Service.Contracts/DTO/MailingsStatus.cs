/*
 * Pairs a MailingID with its Status text.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MailingsStatus
    {
        public int MailingID { get; set; }
        public string Status { get; set; }
    }
}
