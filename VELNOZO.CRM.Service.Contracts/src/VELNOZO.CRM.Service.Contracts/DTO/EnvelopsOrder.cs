/*
 * Holds one envelope order line with its docket, pricing, payment, billing, audit and display
 * data. AddressedMail, Fulfillment, MOBO, MediaDistribution, Print_only and Solo are each a
 * nullable int, and each has its own nullable rate (Rate_Addr_Mail, Rate_Fulfillment, Rate_MOBO,
 * Rate_Media_Dist, Rate_PO, Rate_Solo). No total is computed here, so SubTotal, Total and Hst hold
 * only what a caller assigns. StatusColour is a WPF SolidColorBrush, so this contract depends on
 * System.Windows.Media. An unfrozen brush can only be used on the thread that created it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsOrder
    {
        public int? AddressedMail { get; set; }
        public string ArtNotes { get; set; }
        public decimal? ArtworkRate { get; set; }
        public decimal? Bill_amount { get; set; }
        public DateTime? Bill_date { get; set; }
        public string BookingType { get; set; }
        public int BookingTypeID { get; set; }
        public string ChangeOrder { get; set; }
        /// <summary>
        /// A nullable int, so any leading zeros in a cheque number are not kept.
        /// </summary>
        public int? Cheque_number { get; set; }
        public string Code { get; set; }
        public decimal Commission { get; set; }
        public DateTime? Contract_Date { get; set; }
        public string Contract_number { get; set; }
        public string CustSize { get; set; }
        public string CustomQuote { get; set; }
        public string Custom_stock { get; set; }
        public DateTime? Date_created { get; set; }
        public DateTime? Date_modified { get; set; }
        public string DesignOpt { get; set; }
        public int? DocketNum { get; set; }
        public string DocketStatus { get; set; }
        public decimal DropCost { get; set; }
        public string EnteredBy { get; set; }
        /// <summary>
        /// A list of DocketDropDTO, not the DocketDrop class, and it starts null until assigned.
        /// </summary>
        public List<DocketDropDTO> EnvelopeDocketDropDTO { get; set; }
        public int EnvelopeDocketID { get; set; }
        public decimal? FranchiseRate { get; set; }
        public int? Fulfillment { get; set; }
        public decimal? GIS { get; set; }
        public int Header_id { get; set; }
        public decimal? Hst { get; set; }
        public int Id { get; set; }
        public string InductionMonth { get; set; }
        public bool IsChecked { get; set; }
        public bool IsInsertAMF { get; set; }
        public bool IsZones { get; set; }
        public int? MOBO { get; set; }
        public int Mailing_id { get; set; }
        public int? MediaDistribution { get; set; }
        public string MgrNote { get; set; }
        /// <summary>
        /// ModBy is a nullable int and ModByStr its text, and they are set separately.
        /// </summary>
        public int? ModBy { get; set; }
        public string ModByStr { get; set; }
        public string ModificationReason { get; set; }
        public string Notes { get; set; }
        public int OrderNum { get; set; }
        public string PaymentMethod { get; set; }
        public int? PaymentMethodID { get; set; }
        public int? Payment_details_id { get; set; }
        public int? Payment_promotion_id { get; set; }
        /// <summary>
        /// Payment_type_id is a plain int that reads 0, while Payment_details_id,
        /// Payment_promotion_id and PaymentMethodID are nullable.
        /// </summary>
        public int Payment_type_id { get; set; }
        public int? Print_only { get; set; }
        public string QRCode { get; set; }
        public int? Quantity { get; set; }
        public string REP { get; set; }
        public decimal? Rate { get; set; }
        public decimal? Rate_Addr_Mail { get; set; }
        public decimal? Rate_Fulfillment { get; set; }
        public decimal? Rate_MOBO { get; set; }
        public decimal? Rate_Media_Dist { get; set; }
        public decimal? Rate_PO { get; set; }
        public decimal? Rate_Solo { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// RunSize and Weight read 0 when unset, while Quantity, TotalQty, TCirculation and
        /// TAPTCirculation are nullable.
        /// </summary>
        public int RunSize { get; set; }
        public decimal? Shipping { get; set; }
        public string Size { get; set; }
        public int? Solo { get; set; }
        public string SoloDocketStatus { get; set; }
        public string Status { get; set; }
        public SolidColorBrush StatusColour { get; set; }
        public string StatusTooltip { get; set; }
        public string Stock_desc { get; set; }
        public int Stock_id { get; set; }
        public decimal? SubTotal { get; set; }
        /// <summary>
        /// A non-nullable decimal beside the nullable SubTotal, so the two can differ when one is
        /// left unset.
        /// </summary>
        public decimal SubTotalWS { get; set; }
        public int? TAPTCirculation { get; set; }
        public int? TCirculation { get; set; }
        public string Terms { get; set; }
        public decimal? Total { get; set; }
        public int? TotalQty { get; set; }
        /// <summary>
        /// TrackNumber is a string and Tracking a nullable int, and the class does not derive one
        /// from the other.
        /// </summary>
        public string TrackNumber { get; set; }
        public int? Tracking { get; set; }
        /// <summary>
        /// UserDocketNum is text that sits beside the nullable int DocketNum.
        /// </summary>
        public string UserDocketNum { get; set; }
        public decimal Weight { get; set; }
        public string payment_type { get; set; }
        public string paymentpromotion_type { get; set; }
    }
}
