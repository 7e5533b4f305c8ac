/*
 * Holds one note with its author, its text and a logged date that is kept as a string.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Лог-заметки CSR
    /// </summary>
    public class CSRNotesDTO
    {
        public string Author { get; set; }
        public string LoggedDate { get; set; }
        public string Note { get; set; }
    }
}
