/*
 * Panel and CampPanel text with an IsSelected flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class Panels
    {
        public string Panel { get; set; }
        public string CampPanel { get; set; }
        public bool IsSelected { get; set; }
    }
}
