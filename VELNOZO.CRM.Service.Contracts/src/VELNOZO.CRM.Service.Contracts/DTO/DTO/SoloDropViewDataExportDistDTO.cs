/*
 * Flattens one solo drop into an export row; it shares DropId, AdSize, CircPerDrop and other
 * columns with SoloDropViewDataExportAcctDTO but adds run, vendor docket and banner details.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SoloDropViewDataExportDistDTO
{
    public string RunNumber { get; set; }
    public string VendorDocket { get; set; }
    public string ClientName { get; set; }
    public string ArtNotes { get; set; }
    public string DropId { get; set; }
    public string UserDocket { get; set; }
    public string DropType { get; set; }
    public string Banner { get; set; }
    public string AdSize { get; set; }
    public int CircPerDrop { get; set; }
    public string Area { get; set; }
    /// <summary>
    /// InhomeDate and TargetShipdate are strings, so their format comes from whoever fills the row.
    /// </summary>
    public string InhomeDate { get; set; }
    public string TargetShipdate { get; set; }
    public string DistType { get; set; }
    public string DistApprStatus { get; set; }
    public string DistNotes { get; set; }
    /// <summary>
    /// Seven bool flags carry the drop's checked states, while DropStatus and DistApprStatus stay
    /// free text.
    /// </summary>
    public bool ArtApprovalChecked { get; set; }
    public bool DropAccApprPrintChecked { get; set; }
    public bool DropAcctApprMailChecked { get; set; }
    public bool DropOnRunChecked { get; set; }
    public bool DropPrinted { get; set; }
    public bool DropADSChecked { get; set; }
    public bool DropSOMChecked { get; set; }
    public string DropStatus { get; set; }
    public string REP { get; set; }
    public string CPContract { get; set; }
}
