/*
 * Names one solo view perspective by ID.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SoloViewPerspective
{
    public int ID { get; set; }
    public string Name { get; set; }
}
