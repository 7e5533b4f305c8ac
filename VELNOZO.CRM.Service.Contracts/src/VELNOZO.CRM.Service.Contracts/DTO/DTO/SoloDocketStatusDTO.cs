/*
 * Pairs a solo docket status with an IsChecked selection flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SoloDocketStatusDTO
{
    public int ID { get; set; }
    public string Status { get; set; }
    public bool IsChecked { get; set; }
}
