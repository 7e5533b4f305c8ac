/*
 * Collects a docket's details: its number and name, total and per-kind quantities, customer, rep,
 * stock, size, bindery, art and general instructions, zones and an optional requested date.
 */
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PrintDockDTO
    {
        public int DocketNum { get; set; }
        /// <summary>
        /// Stored as given, not summed from the per-kind quantities below.
        /// </summary>
        public int TotDockQTY { get; set; }
        public string DocketName { get; set; }
        public string Mailings { get; set; }
        public string CustName { get; set; }
        public string CustCateg { get; set; }
        public string CustEMail { get; set; }
        public string REP { get; set; }
        public string BinderyInstr { get; set; }
        public string Stock { get; set; }
        public string Size { get; set; }
        public int SoloQTY { get; set; }
        public int POQty { get; set; }
        public int Addr_MailQty { get; set; }
        public int Media_DistQty { get; set; }
        public int MOBOQty { get; set; }
        public int FulfillmentQty { get; set; }
        public int Inventory { get; set; }

        /// <summary>
        /// IsInventory and Banner are flags separate from the Inventory count above.
        /// </summary>
        public bool IsInventory { get; set; }
        public bool Banner { get; set; }

        public string Instr { get; set; }
        public string ArtInstr { get; set; }
        public string UDockNum { get; set; }
        /// <summary>
        /// Stored apart from Zones; nothing keeps it equal to Zones.Count.
        /// </summary>
        public int QTYZones { get; set; }
        /// <summary>
        /// Starts null; a list must be assigned before zones are added.
        /// </summary>
        public List<string> Zones { get; set; }

        public bool ShowExtInfo { get; set; }
        public System.DateTime? SoloReqDate { get; set; }
    }
}
