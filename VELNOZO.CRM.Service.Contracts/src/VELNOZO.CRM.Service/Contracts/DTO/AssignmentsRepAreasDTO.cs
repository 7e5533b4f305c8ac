/*
 * Links a rep, by Rep_id and RepName, to a zone of type Zone_Tp for a period. Start_Dt and End_Dt
 * are strings, so this class does no date parsing.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RepAreasDTO
    {
        public int Zone_Rep_Id  { get; set; }
        public string Zone_Tp  { get; set; }
        public int Zone_Id { get; set; }
        public int Rep_id { get; set; }
        public string RepName { get; set; }  
        public string Area { get; set; }  
        public string Start_Dt { get; set; }  
        public string End_Dt { get; set; }         
    }
}
