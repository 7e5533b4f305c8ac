/*
 * Panel row with ID, Campaign, Panel and PanelName text and an IsChecked flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PanelsDTO
    {
        public int ID { get; set; }
        public string Campaign { get; set; }
        public bool IsChecked { get; set; }
        public string Panel { get; set; }
        public string PanelName { get; set; }
    }
}
