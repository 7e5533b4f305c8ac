/*
 * A mailing Id with its year, month and code; the month is not range-checked.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MailingIdName
    {
        public int Id { get; set; }
        public int MailingYear { get; set; }
        public int MailingMonth { get; set; }
        public string MailingCode { get; set; }
    }
}
