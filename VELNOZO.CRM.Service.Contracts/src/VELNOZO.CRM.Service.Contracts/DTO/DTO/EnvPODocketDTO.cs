/*
 * Links a print order to a docket, with its mailings and per-docket quantity; the class is named
 * EnvPODocket, not as its file.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvPODocket
{
    public int ID { get; set; }
    public int po_id { get; set; }
    public int docket_num { get; set; }
    public string mailings { get; set; }
    public int QtyPerDocket { get; set; }
    public string DocketData { get; set; }
}
