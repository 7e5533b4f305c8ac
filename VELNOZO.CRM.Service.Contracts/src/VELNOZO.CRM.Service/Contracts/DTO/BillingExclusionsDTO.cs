/*
 * Holds one billing-exclusion row: company, category, rep, mailing and zones, with integer Sold
 * and Excl counts side by side. OrderID is a string here, while other DTOs in this namespace use
 * int order IDs.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// BillingExclusions
    /// </summary>
    public class ExclData
    {
        public string Company {get; set;}
        public string Disp {get; set;}
        public string Type {get; set;}
        public int Sold {get; set;}
        public int Excl {get; set;}
        public string Category {get; set;}
        public string REP {get; set;}
        public string OrderID {get; set;}
        public string Mailing {get; set;}
        public string Zones { get; set; }
    }
}
