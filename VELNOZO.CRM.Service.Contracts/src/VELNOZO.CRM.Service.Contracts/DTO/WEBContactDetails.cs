/*
 * Carries a contact's company, person, address, phones, two e-mails, web, fax, division and art
 * contact, with int category and sub-category ids, a LoggedBy id and an opt-out flag. All of these
 * except SubCategoryID also appear in WEBContactDetails2, which adds billing, lead source, status
 * and tags. The int ids are 0 when unset.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBContactDetails
    {
        public string Addr { get; set; }
        public string ArtMail { get; set; }
        public string ArtName { get; set; }
        public string ArtNotes { get; set; }
        public string ArtPhone { get; set; }
        public int CategoryID { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Country { get; set; }
        public string Division { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public string ExternalReference { get; set; }
        public string Fax { get; set; }
        public int ID { get; set; }
        public int LoggedBy { get; set; }
        public bool OptOut { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string PostalCode { get; set; }
        public string Province { get; set; }
        public int SubCategoryID { get; set; }
        public string Web { get; set; }
    }
}
