/*
 * Holds one bill record for syncing. Every field is a string, including the transaction date and
 * the amount due, so this class does no parsing or number formatting.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Синхронизация заказов для ID
    /// </summary>
    public class BillDto
    {
        public string Type { get; set; }
        public string TxnID { get; set; }
        public string RefNumber { get; set; }
        public string TxnNumber { get; set; }
        public string TxnDate { get; set; }
        public string ARAccountRef { get; set; }
        public string AmmountDue { get; set; }
        public string VendorRef { get; set; }
    }
}
