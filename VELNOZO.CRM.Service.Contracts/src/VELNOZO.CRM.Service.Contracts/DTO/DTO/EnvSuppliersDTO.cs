/*
 * Holds one supplier's contact and address details as strings, plus an integer ID.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvSuppliersDTO
    {
        public int ID { get; set; }
        /// <summary>
        /// Active is a string, not a bool, so what it means depends on the values its source puts
        /// in it.
        /// </summary>
        public string Active { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string Email { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string ShortName { get; set; }
    }
}
