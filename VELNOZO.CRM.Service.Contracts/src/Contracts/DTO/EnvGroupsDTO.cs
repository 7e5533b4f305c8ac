/*
 * Plain data holder for an integer IDGr and two text values, Disp and GrName.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvGroups
    {
        public int IDGr { get; set; }
        public string Disp { get; set; }
        public string GrName { get; set; }
    }
}
