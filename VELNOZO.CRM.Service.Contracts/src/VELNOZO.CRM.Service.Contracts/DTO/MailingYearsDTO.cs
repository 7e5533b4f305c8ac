/*
 * Pairs an integer Year with an IsChecked flag that starts as false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MailingYearsDTO
    {
        public bool IsChecked { get; set; }
        public int Year { get; set; }
    }
}
