/*
 * Holds one print order search result: its ID, docket number and client.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class PrintOrderSearch
{
    public int ID { get; set; }
    public int DocketNum { get; set; }
    public string Client { get; set; }
}
