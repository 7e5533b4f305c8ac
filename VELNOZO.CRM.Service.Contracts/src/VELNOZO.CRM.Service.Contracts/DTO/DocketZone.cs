/*
 * CampaignZone holds a zone name and area id within a campaign and mailing year, with an Active
 * flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CampaignZone
    {
        public int MailingYear { get; set; }
        public int Area_Id { get; set; }
        public string ZoneName { get; set; }
        public string Campaign { get; set; }
        public bool Active { get; set; }
    }
}
