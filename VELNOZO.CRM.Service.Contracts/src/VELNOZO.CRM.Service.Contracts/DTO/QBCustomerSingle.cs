using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBCustomerSingle
    {
        /// <summary>
        /// These two PascalCase properties sit beside snake_case ones, so any mapping by name must
        /// match each spelling exactly.
        /// </summary>
        public string PaymentMethodID { get; set; }
        public string TermsRefListID { get; set; }
        public string acct_number { get; set; }
        public string addr1 { get; set; }
        public string addr2 { get; set; }
        public string addr3 { get; set; }
        public string addr4 { get; set; }
        public string addr5 { get; set; }
        public string city { get; set; }
        public string company_name { get; set; }
        public string contact { get; set; }
        /// <summary>
        /// Each _ref field has a _ref_full_name partner; the two are set independently and nothing
        /// here keeps them consistent.
        /// </summary>
        public string customer_type_ref { get; set; }
        public string customer_type_ref_full_name { get; set; }
        public string email { get; set; }
        public string fax { get; set; }
        public string first_name { get; set; }
        public string full_name { get; set; }
        public string job_type_ref { get; set; }
        public string job_type_ref_full_name { get; set; }
        public string last_name { get; set; }
        public string listid { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string postal { get; set; }
        public string sales_rep_ref { get; set; }
        public string sales_rep_ref_full_name { get; set; }
        public string state { get; set; }
    }
}
