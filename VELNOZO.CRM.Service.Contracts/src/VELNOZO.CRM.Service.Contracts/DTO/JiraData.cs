using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// The fields of a Jira issue for a production row (its release, ad size, client and revenue).
    /// </summary>
    public class JiraData
    {
        public string Client { get; set; }
        public string JiraID { get; set; }
        public string Rep { get; set; }
        public string Coord { get; set; }
        public string Publication { get; set; }
        public string Area { get; set; }
        public string AdSize { get; set; }
        public string MailingMonth { get; set; }
        public string MailingNum { get; set; }
        public string MailingYear { get; set; }
        public string MagazineTag { get; set; }
        public string InHomeDate { get; set; }
        public string DueDate { get; set; }
        public string MagStatus { get; set; }
        public string Revenue { get; set; }
    }
}
