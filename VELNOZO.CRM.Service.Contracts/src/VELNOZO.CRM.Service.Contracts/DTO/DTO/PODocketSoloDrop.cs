/*
 * Describes one solo drop of a docket with quantity, overprint and approval flags; equality and
 * hashing use only Docket, DropId and DropTypeId.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class PODocketSoloDrop
{
    public int Id { get; set; }
    public int Docket { get; set; }
    public string DropType { get; set; }
    public int DropTypeId { get; set; }
    public string DropId { get; set; }
    public int DropQty { get; set; }
    public int OverPrint { get; set; }
    public int DropPrintQty { get; set; }
    public bool IsChecked { get; set; }
    /// <summary>
    /// Non-nullable DateTime, so an unset value is DateTime.MinValue rather than null.
    /// </summary>
    public DateTime SoloReqDate { get; set; }
    public int MailingId { get; set; }
    public bool ApprovedToPrint { get; set; }
    public bool CanChoosetoRun { get; set; }

    public override bool Equals(object obj)
    {
        return Docket == ((PODocketSoloDrop)obj).Docket && DropId == ((PODocketSoloDrop)obj).DropId && DropTypeId == ((PODocketSoloDrop)obj).DropTypeId;
    }

    public override int GetHashCode()
    {
        // Sums the same three keys that Equals compares, so rows equal by Equals share a hash.
        return Docket.GetHashCode() + DropId.GetHashCode() + DropTypeId.GetHashCode();
    }
}
