/*
 * Carries the editable subset of a zone mailing: its keys and the single ZoneMailingActivated
 * flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvZoneMailingEditDTO
{
    public int ID { get; set; }
    public int MailingID { get; set; }
    public string Campaign { get; set; }
    public string Panel { get; set; }
    public int MailingYear { get; set; }
    public bool ZoneMailingActivated { get; set; }
    public int ZoneId { get; set; }
}
