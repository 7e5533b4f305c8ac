/*
 * Carries a lead's billing contact data, keyed by LeadID: two address lines, city, province,
 * postal code, country, phone, fax, email and contact name. Two bools record opting out and
 * exclusion from QB. The billing term is held both as a string ID and as a name, and the preferred
 * payment method is an int code.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Для получения сведений о выставлении счетов и адресах для компании
    /// </summary>
    public class ContactDetailsBillingDTO
    {
        public int LeadID { get; set; }
        public string BillAddr { get; set; } 
        public string BillAddr2 { get; set; }           
        public string BillCity { get; set; }
        public string BillProvince { get; set; } 
        public string BillPostal { get; set; }
        public string BillPhone { get; set; }
        public string BillFax { get; set; }
        public string BillEmail { get; set; }
        public bool BillOptOut { get; set; }
        public bool BillExclFromQB { get; set; }
        public string BillCountry { get; set; }
        public string BillTermID { get; set; }   
        public string BillTermName { get; set; }   
        public int PrefPaymentMethod { get; set; }    
        public string BillContactName { get; set; }
    }
}
