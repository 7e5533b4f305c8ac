/*
 * A plain batch header: string id, lead, tag, month, publication and rep fields, plus a MapErr
 * flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class BatchQBHeader
    {
        public bool MapErr { get; set; }
        public string id { get; set; }
        public string lead_id { get; set; }
        public string mailing_tag { get; set; }
        public string month { get; set; }
        public string publ_id { get; set; }
        public string rep { get; set; }
        public string tracking { get; set; }
    }
}
