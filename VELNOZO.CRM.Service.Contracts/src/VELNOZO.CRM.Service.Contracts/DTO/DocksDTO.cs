/*
 * Holds the full editable record of one docket: status flags, art and shipping dates, print
 * options, quantities, inventory and notes. Eleven bool status flags run from CreativeReceived to
 * Mailed. StatusModified sits beside them, and nothing in the class sets it, so it changes only
 * when a caller assigns it. date_created is non-nullable and reads DateTime.MinValue when unset,
 * while every other date here is nullable. Banner is a bool, and BannerEnum and BannerINT are
 * separate ints with no conversion between them.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocksDTO
    {
        public string AcctNotes { get; set; }
        public bool ApprToPrint { get; set; }
        public bool Approved { get; set; }
        public string ArtRecNotes { get; set; }
        public string ArtSentNotes { get; set; }
        public bool Banner { get; set; }
        public int BannerEnum { get; set; }
        public int BannerINT { get; set; }
        public int BinID { get; set; }
        public bool Bindery { get; set; }
        public bool CreativeCompleted { get; set; }
        public bool CreativeReceived { get; set; }
        public bool CreativeRevision { get; set; }
        public string CustomQuote { get; set; }
        public DateTime? Date { get; set; }
        public bool DelVer { get; set; }
        public string Description { get; set; }
        public int DesignOpt_id { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string FileName { get; set; }
        public int Id { get; set; }
        public int Inventory { get; set; }
        /// <summary>
        /// IsInventory and Inventory are independent, so setting the count does not set the flag.
        /// </summary>
        public bool IsInventory { get; set; }
        public string Location { get; set; }
        public bool Mailed { get; set; }
        public string Mmailing { get; set; }
        /// <summary>
        /// bool? here, so it has three states (null, false, true), unlike the plain bool of
        /// DocketCsDTO.
        /// </summary>
        public bool? NoExpiryDate { get; set; }
        public bool OnProof { get; set; }
        /// <summary>
        /// Panel and Weight are decimals, while PerfTimes and ScorefTimes are strings.
        /// </summary>
        public decimal Panel { get; set; }
        public string PerfTimes { get; set; }
        public bool Printing { get; set; }
        public DateTime? ReceivedON { get; set; }
        public bool SToPrint { get; set; }
        public string ScorefTimes { get; set; }
        public DateTime? SentON { get; set; }
        public string Sheets { get; set; }
        public string Size { get; set; }
        public int SoloCampArea_id { get; set; }
        public DateTime? SoloReqDate { get; set; }
        public bool StatusModified { get; set; }
        public string User { get; set; }
        public decimal Weight { get; set; }
        public DateTime? art_final { get; set; }
        public DateTime? art_output { get; set; }
        public DateTime? art_sign_off { get; set; }
        public int bookingType_id { get; set; }
        public DateTime date_created { get; set; }
        public DateTime? delivery_date { get; set; }
        public int docket_mailing_id { get; set; }
        /// <summary>
        /// docket_num and prev_docket_num are strings, not the int Docket used by DocketCsDTO and
        /// DocketAccDTO.
        /// </summary>
        public string docket_num { get; set; }
        public int docket_order_id { get; set; }
        public int docket_qty { get; set; }
        public string dom_no { get; set; }
        public string email { get; set; }
        /// <summary>
        /// folding_id, perf_id, perf_num, scoring_id and scoring_num are nullable. stock_id,
        /// bookingType_id, DesignOpt_id and SoloCampArea_id are plain ints that read 0 when unset.
        /// </summary>
        public int? folding_id { get; set; }
        public DateTime? induction_date { get; set; }
        public string instruction { get; set; }
        public string name { get; set; }
        public bool non_active { get; set; }
        public int? perf_id { get; set; }
        public int? perf_num { get; set; }
        public DateTime? po_ready { get; set; }
        public string prev_docket_num { get; set; }
        public int? scoring_id { get; set; }
        public int? scoring_num { get; set; }
        public DateTime? ship_date { get; set; }
        public int stock_id { get; set; }
    }
}
