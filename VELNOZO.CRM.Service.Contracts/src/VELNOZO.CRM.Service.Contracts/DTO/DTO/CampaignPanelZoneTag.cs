namespace VELNOZO.CRM.Service.Contracts.DTO;

/// <summary>
/// DTO class to store Campaign, Panel & Zone 
/// </summary>
public class CampaignPanelZoneTag
{
    /// <summary>
    /// Id and MailingId are plain ints, so an unset value reads as 0, not null.
    /// </summary>
    public int Id { get; set; }
    public int MailingId { get; set; }
    public string Campaign { get; set; }
    public string Panel { get; set; }
    public string Zone { get; set; }
    public string Code { get; set; }
    public string Tag { get; set; }
    public string Division { get; set; }
}
