/*
 * Zone and PanelZone text with an IsSelected flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class Zones
    {
        public string Zone { get; set; }
        public string PanelZone { get; set; }
        public bool IsSelected { get; set; }
    }
}
