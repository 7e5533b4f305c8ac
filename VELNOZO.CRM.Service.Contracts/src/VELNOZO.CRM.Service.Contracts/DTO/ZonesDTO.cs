/*
 * Zone Code and Name with IsChecked, plus Active and Divs, which are held as text.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ZonesDTO
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsChecked { get; set; }
        public string Active { get; set; }
        public string Divs { get; set; }
    }
}
