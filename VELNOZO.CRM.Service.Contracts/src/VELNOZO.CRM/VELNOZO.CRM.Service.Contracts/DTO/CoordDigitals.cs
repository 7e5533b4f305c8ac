/*
 * Holds one digital-product coordination entry, giving product, rep, note and the lead's month and
 * year.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
   public class CoordDigitals
    {
      
        public string Product { get; set; }
        public string REP { get; set; }
        public string Note { get; set; }
        public int LeadID { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
    }
}
