/*
 * Holds one report in an access list by ID and name, with a bool IsChecked that records whether
 * that report is selected.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Доступ к отчетам
    /// </summary>
    public class AdmReportsDTO
    {
        public int ID { get; set; }
        public string Name   { get; set; }    
        public bool IsChecked { get; set; }
    }
}
