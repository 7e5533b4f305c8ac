/*
 * Pairs a DICode text with an integer DIIns.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketIns
    {
        public string DICode { get; set; }
        public int DIIns { get; set; }

    }
}
