/*
 * Campaign row with division and panel text; IsChecked is a selection flag that starts false.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CampaignsDTO
    {
        public int ID { get; set; }
        public string Campaign { get; set; }
        public bool IsChecked { get; set; }
        public string Division { get; set; }
        public string Panel { get; set; }
    }
}
