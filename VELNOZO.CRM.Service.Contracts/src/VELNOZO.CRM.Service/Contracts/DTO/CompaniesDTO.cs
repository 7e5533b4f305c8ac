/*
 * Describes one company by ID, name and short name, with IsChecked marking whether it is selected.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Заполнить General для companies
    /// </summary>
    public class CompaniesDTO
    {
        public int ID {get; set;}            
        public string Name {get; set;}      
        public string ShortName { get; set; }  
        public bool IsChecked { get; set; }
    }      
}
