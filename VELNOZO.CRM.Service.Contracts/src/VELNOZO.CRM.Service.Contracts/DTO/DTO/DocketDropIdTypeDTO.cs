/*
 * Pairs a docket and drop id with a drop type id and a NoDocket flag, and carries no logic.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropIdTypeDTO
{
    public int Docket { get; set; }
    public string DropId { get; set; }
    public int DropTypeId { get; set; }
    public bool NoDocket { get; set; }
}
