/*
 * Holds a nullable docket number with an int mailing id and year, plus a mailing name and a zone
 * string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoverDockets
    {
        public int? Docket { get; set; }
        public int MailingID { get; set; }
        public string MailingName { get; set; }
        public int Year { get; set; }
        public string Zone { get; set; }
    }
}
