/*
 * Zone row for covers with ID, Name, TAG, an integer Circ, and campaign, zone id and zone text;
 * Active is a string, not a bool.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvZonesCoverDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string TAG { get; set; }
        public int Circ { get; set; }
        public bool IsChecked { get; set; }
        public string Camp { get; set; }
        public string ZonesID { get; set; }
        public string Zone { get; set; }
        public string Active { get; set; }
    }
}
