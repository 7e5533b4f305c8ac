using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RSProductionsDTO
    {
        public decimal? AdSize { get; set; }
        public int? ApprLeft { get; set; }
        public string Area { get; set; }
        public decimal? BC { get; set; }
        public string Bal { get; set; }
        public string BarSam { get; set; }
        public decimal? CB { get; set; }
        /// <summary>
        /// Circulation, HVAC and WIN are non-nullable ints, so unset values read zero, while
        /// PageCount, OnHold and FillOrder are nullable and read null.
        /// </summary>
        public int Circulation { get; set; }
        public string Cova { get; set; }
        public DateTime? DateAtCP { get; set; }
        public DateTime? DateAtPressApp { get; set; }
        public DateTime? DateAtUploaded { get; set; }
        public DateTime? DateModified { get; set; }
        public decimal? FC { get; set; }
        public string FillApp { get; set; }
        public int? FillOrder { get; set; }
        public string GoodPageLeft { get; set; }
        public int HVAC { get; set; }
        /// <summary>
        /// Both flags start false; nothing in this class sets them when another property changes.
        /// </summary>
        public bool IsChanged { get; set; }
        public bool IsChecked { get; set; }
        public string OakSam { get; set; }
        public int? OnHold { get; set; }
        public int? PageCount { get; set; }
        public decimal? PageLeft { get; set; }
        public string Plates { get; set; }
        public string Prelim { get; set; }
        public string PrelimB { get; set; }
        public string Press { get; set; }
        public string PressB { get; set; }
        public string Printer { get; set; }
        /// <summary>
        /// PrinterID is nullable while Printer is text; the two are set separately and nothing
        /// keeps them consistent.
        /// </summary>
        public int? PrinterID { get; set; }
        public DateTime? ProjectUpload { get; set; }
        public string Proof { get; set; }
        public string ProofB { get; set; }
        public string RS { get; set; }
        public string RSHL { get; set; }
        public int? RSPID { get; set; }
        public string RSPUser { get; set; }
        /// <summary>
        /// A string, although RSPID is an int?.
        /// </summary>
        public string RSPUserID { get; set; }
        /// <summary>
        /// ReleaseID is nullable but ReleaseID0 is a plain int, so an unset ReleaseID0 reads zero
        /// rather than null.
        /// </summary>
        public int? ReleaseID { get; set; }
        public int ReleaseID0 { get; set; }
        public string Rep { get; set; }
        public string SampA { get; set; }
        public string ScarSam { get; set; }
        public string Status { get; set; }
        public int? StatusID { get; set; }
        public int WIN { get; set; }
        public string WinSam { get; set; }
    }
}
