/*
 * Flattens one solo drop into a single export row of strings, counts and flags, with no logic.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SoloDropViewDataExportAcctDTO
{
    public string InductionMonth { get; set; }
    /// <summary>
    /// InhomeDate, ArtDeadline and TargetShipdate are strings, so their format is fixed by the code
    /// that fills the row.
    /// </summary>
    public string InhomeDate { get; set; }
    public string ArtDeadline { get; set; }
    public string TargetShipdate { get; set; }
    public string REP { get; set; }
    public string CSA { get; set; }
    public string ClientName { get; set; }
    public string ArtNotes { get; set; }
    public string DropId { get; set; }
    public string DropType { get; set; }
    public string AdSize { get; set; }
    public int CircPerDrop { get; set; }
    public int TotalDocketQty { get; set; }
    public string Area { get; set; }
    public string DropStatus { get; set; }
    /// <summary>
    /// Approval states travel as bools, while DropStatus stays free text.
    /// </summary>
    public bool ArtApprovalChecked { get; set; }
    public bool DropAccApprPrintChecked { get; set; }
    public bool DropAcctApprMailChecked { get; set; }
    public string AcctNotes { get; set; }
    public string TransmittedDate { get; set; }
    public string TrackingNumber { get; set; }
    public bool Invoiced { get; set; }
    public string Shipping { get; set; }
    public string GIS { get; set; }
    /// <summary>
    /// ArtworkRate and SubTotal are strings too, so any arithmetic on them needs parsing first.
    /// </summary>
    public string ArtworkRate { get; set; }
    public string SubTotal { get; set; }
}
