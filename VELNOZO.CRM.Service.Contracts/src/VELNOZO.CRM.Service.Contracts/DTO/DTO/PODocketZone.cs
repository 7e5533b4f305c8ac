/*
 * Describes one zone line of a docket with circulation, print quantities and approval flags;
 * equality and hashing use only Docket, AreaId and MailingId, the same keys as PODocketCoverZone.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class PODocketZone
{
    public int Id { get; set; }
    public int Docket { get; set; }
    public string Type { get; set; }
    public string Campaign { get; set; }
    public string Panel { get; set; }
    public int AreaId { get; set; }
    public string ZoneName { get; set; }
    public int MailingId { get; set; }
    public string MailingCode { get; set; }
    public int ZoneCirculation { get; set; }
    public int OverPrint { get; set; }
    public int ZonePrintQty { get; set; }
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
        // Two rows with different quantities or flags are still equal when the three keys match;
        // obj is cast directly, so it must be a non-null PODocketZone.
        return Docket == ((PODocketZone)obj).Docket && AreaId == ((PODocketZone)obj).AreaId && MailingId == ((PODocketZone)obj).MailingId;
    }

    public override int GetHashCode()
    {
        // A plain sum, so rows can collide: Docket 1 with AreaId 2 and Docket 2 with AreaId 1,
        // same MailingId, hash alike, and Equals then tells them apart.
        return Docket.GetHashCode() + AreaId.GetHashCode() + MailingId.GetHashCode();
    }
}
