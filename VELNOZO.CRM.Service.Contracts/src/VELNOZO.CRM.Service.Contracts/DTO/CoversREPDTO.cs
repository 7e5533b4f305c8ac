/*
 * Ties a mailing id and cover id to text for zones, docket, company and approval; docket is held
 * as a string.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoversREPDTO
    {
        public int mailing_id { get; set; }
        public int cover_id { get; set; }
        public string zones { get; set; }
        public string docket { get; set; }
        public string company_name { get; set; }
        public string approval { get; set; }
    }
}
