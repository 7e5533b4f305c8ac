/*
 * Holds header values for one exported invoice: company and category names, lead source names, and
 * two rep pairs, each kept as a string beside its integer id.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExpQBInvoicesHD
    {
        public string Categ { get; set; }
        public int CategId { get; set; }
        public string CompanyName { get; set; }
        public string IndCateg { get; set; }
        /// <summary>
        /// LEADID, REPID, SHID and CategId are non-nullable ints, so a missing value reads as 0
        /// rather than null.
        /// </summary>
        public int LEADID { get; set; }
        public string LeadSourceDetailName { get; set; }
        public string LeadSourceName { get; set; }
        public string REP { get; set; }
        public int REPID { get; set; }
        public int SHID { get; set; }
        public string SHREP { get; set; }
    }
}
