/*
 * Names one solo banner type by Id and marks whether it is active.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SoloBannerTypeDTO
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool Active { get; set; }
}
