/*
 * Pairs an integer ID with a Reason text; neither property is checked.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OrderCancelReason
    {
        public int ID { get; set; }
        public string Reason { get; set; }
    }
}
