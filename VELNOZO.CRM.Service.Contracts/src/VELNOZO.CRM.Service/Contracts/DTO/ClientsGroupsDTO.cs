/*
 * Pairs a client group's numeric ID, IDGr, with its name, GrName.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Выделенные компании
    /// </summary>
    public class ClientsGroupsDTO
    {                                
        public int IDGr {get; set;} 
        public string GrName { get; set; }
    }
}
