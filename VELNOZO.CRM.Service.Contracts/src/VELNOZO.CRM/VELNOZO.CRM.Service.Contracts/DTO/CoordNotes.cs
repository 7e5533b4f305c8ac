/*
 * Holds one coordination note with its author and a date kept as text.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
  public  class CoordNotes
    {

     
        public string Note { get; set; }

        public string Author { get; set; }
        public string LDate { get; set; }
    }
}
