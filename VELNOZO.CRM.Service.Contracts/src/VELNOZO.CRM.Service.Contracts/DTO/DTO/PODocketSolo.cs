/*
 * Describes one solo line of a docket with quantities and approval flags; equality and hashing use
 * only Docket, SoloType and MailingId.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class PODocketSolo
{
    public int Id { get; set; }
    public int Docket { get; set; }
    public string Type { get; set; }
    public string SoloType { get; set; }
    public int MailingId { get; set; }
    public string MailingCode { get; set; }
    public int SoloQty { get; set; }
    public int OverPrint { get; set; }
    public int SoloPrintQty { get; set; }
    public int QtyPerDocket { get; set; }
    public int DocketPrintQty { get; set; }
    public int NumUp { get; set; }
    public string Size { get; set; }
    public bool IsChecked { get; set; }
    public bool ArtApproved { get; set; }
    public bool ApprovedToPrint { get; set; }
    public bool CanChoosetoRun { get; set; }

    public override bool Equals(object obj)
    {
        // string == compares SoloType by value, ordinally, and two null types count as equal; obj
        // is cast directly, so it must be a PODocketSolo.
        return Docket == ((PODocketSolo)obj).Docket && SoloType == ((PODocketSolo)obj).SoloType && MailingId == ((PODocketSolo)obj).MailingId;
    }

    public override int GetHashCode()
    {
        // A null SoloType adds 0, so Docket 10, a null type and MailingId 3 hash to 13.
        return Docket.GetHashCode() + (SoloType?.GetHashCode() ?? 0) + MailingId.GetHashCode();
    }
}
