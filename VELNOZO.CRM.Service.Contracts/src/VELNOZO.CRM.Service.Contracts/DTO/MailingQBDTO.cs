/*
 * Holds a single IsChecked flag, which defaults to false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MailingQBDTO
    {
        public bool IsChecked { get; set; }
    }
}
