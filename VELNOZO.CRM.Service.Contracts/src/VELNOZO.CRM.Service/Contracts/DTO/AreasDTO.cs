/*
 * Describes one area by ID, name, short code, display text and PublId. IsChecked is a plain bool
 * that records whether the area is selected.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Заполнить Area для reps
    /// </summary>
    public class AreasDTO
    {
        public int ID {get; set;}            
        public string Area {get; set;}      
        public string ShortCode { get; set; }  
        public string Display   { get; set; } 
        public int    PublId    { get; set; } 
        public bool   IsChecked { get; set; }
    }
}
