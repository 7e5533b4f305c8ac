/*
 * Links a row Id to a docket number; both are 0 until set.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SoloDocket
    {
        public int Id { get; set; }
        public int Docket { get; set; }
    }
}
