/*
 * A row Id paired with a DocketDrop text label, with no validation.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SoloDocketDrop
    {
        public int Id { get; set; }
        public string DocketDrop { get; set; }
    }
}
