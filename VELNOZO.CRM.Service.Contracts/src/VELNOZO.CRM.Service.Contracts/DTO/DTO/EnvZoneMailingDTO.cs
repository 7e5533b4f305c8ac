/*
 * Describes one zone's link to a mailing for a campaign, panel and year, with flags for
 * activation, booking and whether the active state may change.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvZoneMailingDTO
{
    public int ID { get; set; }
    public int MailingID { get; set; }
    public string Campaign { get; set; }
    public string Panel { get; set; }
    /// <summary>
    /// Each active state appears twice, as a string and as a bool, and nothing here keeps the two
    /// forms in agreement.
    /// </summary>
    public string ZoneActive { get; set; }
    public string ZoneMailingActive { get; set; }
    public int MailingYear { get; set; }
    public bool ZoneActivated { get; set; }
    public bool ZoneMailingActivated { get; set; }
    public string MailingCode { get; set; }
    public string ZoneName { get; set; }
    public int ZoneId { get; set; }
    public bool ZoneBooked { get; set; }
    public bool CanChangeActive { get; set; }
}
