/*
 * Carries a drop's docket, id, type, quantity, in-home date and area as plain properties, with no
 * logic.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropSplitDTO
{
    public int Docket { get; set; }
    public string DropId { get; set; }
    public int DropTypeId { get; set; }
    public int DropQty { get; set; }
    public DateTime? InHomeDate { get; set; }
    public int SoloAreaId { get; set; }
}
