/*
 * A Zone name with its integer AreaId.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OutPutZone
    {
        public string Zone { get; set; }
        public int  AreaId { get; set; }
    }
}
