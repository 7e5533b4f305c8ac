/*
 * Describes one contract attached to an order: its own ID, the Order_ID it belongs to, its
 * contract number, type, status and note.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Контракты
    /// </summary>
    public class SalesOrderContracts
    {
        public int ID          { get; set; }
        public int Order_ID    { get; set; }     
        public string ContractNum     { get; set; }            
        public string Type     { get; set; }
        public string Status   { get; set; }
        public string Note     { get; set; }
      }
}
