/*
 * Holds one release's company, category and sales ids with an Exclusive value kept as a string.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExclusiveDataDTO
    {
        public int ReleaseID { get; set; }
        public string Companyname { get; set; }
        public string Category { get; set; }
        public string DispCode { get; set; }
        public int CategoryID { get; set; }
        public string Exclusive { get; set; }
        public int SalesID { get; set; }
    }
}
