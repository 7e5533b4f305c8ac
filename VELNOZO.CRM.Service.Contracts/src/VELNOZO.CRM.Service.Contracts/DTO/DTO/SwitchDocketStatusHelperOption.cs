/*
 * Pairs an option text with its ID.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SwitchDocketStatusHelperOption
{
    public int ID { get; set; }
    public string Option { get; set; }
}
