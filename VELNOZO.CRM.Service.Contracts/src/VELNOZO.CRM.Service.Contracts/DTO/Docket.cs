/*
 * Wraps a single docket number as an int, which is 0 until set.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class Docket
    {
        public int DocketNum { get; set; }

    }
}
