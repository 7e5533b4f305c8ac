/*
 * Holds a customer record for a batch as plain settable properties with no logic. Several bool
 * flags come with a string twin (IsExist and IsExist_str, IsOrderExists and IsOrderExists_str,
 * IsErrBilling and IsErrBilling_str), and each of the pair is set on its own, so a writer sets
 * both.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class BatchQBCustomer
    {
        public bool ExcludeFromQB { get; set; }
        public string HeaderID { get; set; }
        public bool IsErrBilling { get; set; }
        public string IsErrBilling_str { get; set; }
        public bool IsExist { get; set; }
        public string IsExist_str { get; set; }
        public bool IsMapErr { get; set; }
        public bool IsOrderExists { get; set; }
        public string IsOrderExists_str { get; set; }
        public int SearchResult { get; set; }
        public string billaddr { get; set; }
        public string billaddr2 { get; set; }
        public string billcity { get; set; }
        public string billcountry { get; set; }
        public string billemail { get; set; }
        public string billfax { get; set; }
        public string billphone { get; set; }
        public string billpostal { get; set; }
        public string billprovince { get; set; }
        public string categorygroup { get; set; }
        public string companyname { get; set; }
        public string contactdetail { get; set; }
        public string lead_id { get; set; }
        public string leadsourcename { get; set; }
        /// <summary>
        /// paymentmethod and SearchResult are ints that read as 0 when unset, while termid and
        /// lead_id are strings.
        /// </summary>
        public int paymentmethod { get; set; }
        public string rep { get; set; }
        public string termid { get; set; }
        public string termname { get; set; }
    }
}
