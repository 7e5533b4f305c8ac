/*
 * A Status text with an IsChecked flag, which is false until set.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketStatusList
    {
        public string Status { get; set; }
        public bool IsChecked { get; set; }
    }
}
