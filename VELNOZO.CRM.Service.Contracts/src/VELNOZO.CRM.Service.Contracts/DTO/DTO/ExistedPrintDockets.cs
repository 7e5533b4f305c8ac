/*
 * Pairs a print docket's ID with its run number.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExistedPrintDockets
    {
        public int ID { get; set; }
        public string RunNumber { get; set; }
    }
}
