/*
 * Holds a mailing with its id, code, name, int MailingYear and nullable Date, plus an IsChecked
 * bool that starts false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsMailing
    {
        public string Code { get; set; }
        public DateTime? Date { get; set; }
        public int Id { get; set; }
        public bool IsChecked { get; set; }
        public int MailingYear { get; set; }
        public string Name { get; set; }
    }
}
