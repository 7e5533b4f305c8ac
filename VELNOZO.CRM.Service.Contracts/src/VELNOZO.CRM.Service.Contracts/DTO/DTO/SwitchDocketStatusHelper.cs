/*
 * Holds a docket number as a string, its sent-to-print flag and a status.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SwitchDocketStatusHelper
    {
        public string DocketNum { get; set; }
        public bool IsSentToPrint { get; set; }
        public string DockStatus { get; set; }
    }
}
