/*
 * Printed quantity for a docket, with Docket held as text rather than an int.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketPOXMLData
    {
        public string Docket { get; set; }
        public int PrintedQty { get; set; }
    }
}
