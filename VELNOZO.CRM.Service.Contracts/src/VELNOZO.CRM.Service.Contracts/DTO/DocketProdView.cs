/*
 * Holds one production row per docket, with company, rep, coordinator, stock, size, tier and
 * status text alongside counts and a subtotal. AddressedMail, Fulfillment, MOBO,
 * MediaDistribution, PrintOnly and Solo are nullable ints, like the matching fields of
 * EnvelopsOrder. DocketNum and QTY are nullable too. DocketINV, Inventory, Remaining,
 * QTY_Per_Docket_PO and EnvelopeOrderID are plain ints that read 0 when unset.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketProdView
    {
        public int? AddressedMail { get; set; }
        /// <summary>
        /// ApprToPrint is a string here, not the bool of DocketShortData and DocksDTO.
        /// </summary>
        public string ApprToPrint { get; set; }
        public string ArtIn { get; set; }
        public string BindInstr { get; set; }
        public string BookingType { get; set; }
        public string Category { get; set; }
        public string CompanyName { get; set; }
        public string CompanyStatus { get; set; }
        public string Coord { get; set; }
        public string DigCoord { get; set; }
        public string Division { get; set; }
        public int DocketINV { get; set; }
        public string DocketName { get; set; }
        public int? DocketNum { get; set; }
        public int EnvelopeOrderID { get; set; }
        public int? Fulfillment { get; set; }
        public string Instr { get; set; }
        public int Inventory { get; set; }
        public string JiraLink { get; set; }
        public string Location { get; set; }
        public int? MOBO { get; set; }
        public int? MediaDistribution { get; set; }
        public string OrdStat { get; set; }
        public string Order_Run_Number { get; set; }
        public int? PrintOnly { get; set; }
        public string Printed { get; set; }
        public int? QTY { get; set; }
        public int QTY_Per_Docket_PO { get; set; }
        public string REP { get; set; }
        public int Remaining { get; set; }
        public string ShowFin { get; set; }
        public string Shs { get; set; }
        public string Size { get; set; }
        public int? Solo { get; set; }
        /// <summary>
        /// SoloReqDate is nullable, as in DocksDTO.
        /// </summary>
        public DateTime? SoloReqDate { get; set; }
        public string Status { get; set; }
        public string Stock { get; set; }
        /// <summary>
        /// SubTotal is a non-nullable decimal, so an unset row reads 0.
        /// </summary>
        public decimal SubTotal { get; set; }
        public string Tier { get; set; }
        public string UserNumber { get; set; }
        public bool IsChecked { get; set; }
    }
}
