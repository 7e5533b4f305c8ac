/*
 * A flat contact summary of eleven strings (company, contact, address parts, phone, email,
 * website, status, category group, logger), with no ids or logic.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ContactInfo
    {
        public string Address { get; set; }
        public string CategoryGroup { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string LogBy { get; set; }
        public string Phone { get; set; }
        public string PostalCode { get; set; }
        public string Status { get; set; }
        public string Website { get; set; }
    }
}
