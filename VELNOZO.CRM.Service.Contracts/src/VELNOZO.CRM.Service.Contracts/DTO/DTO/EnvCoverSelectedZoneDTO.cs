/*
 * Wraps a single zone name and nothing else.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvCoverSelectedZoneDTO
{
    public string ZoneName { get; set; }
}
