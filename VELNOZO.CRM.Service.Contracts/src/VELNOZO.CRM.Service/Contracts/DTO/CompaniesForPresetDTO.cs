/*
 * Describes one company by ID, name and address. It has two separate bool flags, IsChecked and
 * IsChecketForRemove, so a row can be marked for adding or for removal on its own.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Для добавления компаний в Preset
    /// </summary>
    public class CompaniesForPresetDTO
    {
        public int ID {get; set;}            
        public string Name {get; set;}      
        public string Addr { get; set; }  
        public bool IsChecked { get; set; }
        public bool IsChecketForRemove { get; set; }
    }      
}
