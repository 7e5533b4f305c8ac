/*
 * Holds one drop's editable values for a docket, with no behaviour beyond its auto-properties.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropEditDTO
{
    public int ID { get; set; }
    public int Docket { get; set; }
    public string DropId { get; set; }
    public int SoloDropTypeId { get; set; }
    public string SoloDropType { get; set; }
    public int SoloDropQty { get; set; }
    public DateTime? SoloReqDate { get; set; }
    public int SoloCampArea_id { get; set; }
    public string AreaName { get; set; }
    public int SOMId { get; set; }
    public int DocketEntryId { get; set; }
    public string InductionMonth { get; set; }
    public DateTime? DueDate { get; set; }
    public int POId { get; set; }
    public int MailingId { get; set; }
    /// <summary>
    /// The three drop flags are nullable bools, so each can be true, false or unset (null) on its
    /// own.
    /// </summary>
    public bool? DropCancelled { get; set; }
    public bool? DropTobeRecycled { get; set; }
    public bool? DropOnHold { get; set; }
    /// <summary>
    /// decimal keeps the commission as an exact base-ten value rather than a binary floating-point
    /// one.
    /// </summary>
    public decimal DropCommission { get; set; }
}
