/*
 * Pairs a category and a mailing, each as a display string beside its integer id, plus an addr
 * string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExistingGroupData
    {
        public string addr { get; set; }
        public string categ { get; set; }
        public int categ_id { get; set; }
        public string mailing { get; set; }
        public int mailing_id { get; set; }
    }
}
