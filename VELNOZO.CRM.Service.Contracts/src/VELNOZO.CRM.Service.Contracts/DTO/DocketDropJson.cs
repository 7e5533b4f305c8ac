/*
 * Keys a JsonString text by docket number and drop id; the text is stored as given and not parsed
 * here.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketDropJson
    {
        public int Docket { get; set; }
        public string DropId { get; set; }
        public string JsonString { get; set; }

    }
}
