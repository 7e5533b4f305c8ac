/*
 * Carries a full contact record: the fields of WEBContactDetails except SubCategoryID, plus
 * billing address and contact, billing term, category group, lead source and its detail, and
 * payment method. It also holds status, logging date and person, an NSInternalID and a list of
 * tags. Ids and names come in pairs that are set independently, for example StatusID and
 * StatusName.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBContactDetails2
    {
        public string Addr { get; set; }
        public string ArtMail { get; set; }
        public string ArtName { get; set; }
        public string ArtNotes { get; set; }
        public string ArtPhone { get; set; }
        public string BillAddress { get; set; }
        public string BillAddress2 { get; set; }
        public string BillCity { get; set; }
        public string BillCountry { get; set; }
        public string BillEMail { get; set; }
        public string BillFax { get; set; }
        public string BillPhone { get; set; }
        public string BillPostalCode { get; set; }
        public string BillProvince { get; set; }
        /// <summary>
        /// BillingOptOut is a string while OptOut is a bool, so the two are not interchangeable.
        /// </summary>
        public string BillingOptOut { get; set; }
        /// <summary>
        /// BillingTermID and CategoryGroupID are strings, unlike int ids such as LeadSourceID, so
        /// an absent one is null rather than 0.
        /// </summary>
        public string BillingTermID { get; set; }
        public string BillingTermName { get; set; }
        public string CatGrName { get; set; }
        public string CategoryGroupID { get; set; }
        public int CategoryID { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// DateLogged is null until set, unlike the non-nullable ints, which default to 0.
        /// </summary>
        public DateTime? DateLogged { get; set; }
        public string Division { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public string ExternalReference { get; set; }
        public string Fax { get; set; }
        public int ID { get; set; }
        public int LeadSourceDetailID { get; set; }
        public string LeadSourceDetailName { get; set; }
        public int LeadSourceID { get; set; }
        public string LeadSourceName { get; set; }
        public int LoggedBy { get; set; }
        public string LoggedPerson { get; set; }
        public string NSInternalID { get; set; }
        public bool OptOut { get; set; }
        public int PaymentMethodID { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string PostalCode { get; set; }
        public string Province { get; set; }
        public int StatusID { get; set; }
        public string StatusName { get; set; }
        /// <summary>
        /// TagsList is not initialised here, so it is null until a list is assigned.
        /// </summary>
        public List<TagsDTO> TagsList { get; set; }
        public string Web { get; set; }
    }
}
