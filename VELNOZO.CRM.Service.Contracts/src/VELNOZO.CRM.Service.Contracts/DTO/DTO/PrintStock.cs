/*
 * Pairs a print stock ID with its name.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PrintStock
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
