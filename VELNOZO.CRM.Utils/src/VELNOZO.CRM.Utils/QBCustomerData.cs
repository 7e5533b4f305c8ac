/*
 * Holds a customer's ListID, full name, customer number, five address lines, rep, and sales tax
 * code and code name. All are strings and stay null when the lookup leaves them unset.
 */
namespace VELNOZO.CRM.Utils
{
    /// <summary>A QuickBooks customer found by QBHelper.GetQBCustDupl / GetQBCustDuplByName / GetQBCustDuplByID.</summary>
    public class QBCustomerData
    {
        public string ListID { get; set; }
        public string FullName { get; set; }
        public string CustNum { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string Addr3 { get; set; }
        public string Addr4 { get; set; }
        public string Addr5 { get; set; }
        public string Rep { get; set; }
        public string SalesTaxCode { get; set; }
        public string SalesTaxCodeName { get; set; }
    }
}
