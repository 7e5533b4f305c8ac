/*
 * Identifies a drop by its docket number and drop id alone.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropOnlyDTO
{
    public int Docket { get; set; }
    public string DropId { get; set; }
}
