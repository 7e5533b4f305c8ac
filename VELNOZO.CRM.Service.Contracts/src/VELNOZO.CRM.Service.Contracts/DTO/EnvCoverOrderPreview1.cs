/*
 * Holds one order line for preview, with ids and display names for booking type, cover type,
 * design option, payment method and promotion, plus rates, taxes and totals. DocketList splits
 * Dockets on commas each time it is read, drops empty parts and returns a new array. For example,
 * "101,,202" yields "101" and "202", and "101, 202" yields "101" and " 202" because spaces are not
 * trimmed. A null or empty Dockets yields an empty array. is_rate_ok is a bool that nothing in the
 * class computes.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvCoverOrderPreview1
    {
        public string Approval { get; set; }
        public decimal ArtworkRate { get; set; }
        public string BookingType { get; set; }
        public int BookingTypeID { get; set; }
        public string ChangeOrder { get; set; }
        /// <summary>
        /// Commission and franchise_rate are nullable decimals, while Rate, ArtworkRate, HST, TAX,
        /// SubTotal and Total are not.
        /// </summary>
        public decimal? Commission { get; set; }
        public DateTime? ContractDate { get; set; }
        public string ContractNum { get; set; }
        /// <summary>
        /// CoverID is a string, while CoverTypeID is an int.
        /// </summary>
        public string CoverID { get; set; }
        public string CoverType { get; set; }
        public int CoverTypeID { get; set; }
        public string Covers { get; set; }
        public string DesignOpt { get; set; }
        public int DesignOptID { get; set; }
        public string Dockets { get; set; }
        /// <summary>The dockets of Dockets, one per zone ("d1,d2"): the client card's cover menu has an item for each.</summary>
        public string[] DocketList { get { return (Dockets ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries); } }
        public decimal HST { get; set; }
        public int HeaderID { get; set; }
        public int ID { get; set; }
        public string Mailing { get; set; }
        public int MailingID { get; set; }
        public DateTime? ModDate { get; set; }
        public string ModificationReason { get; set; }
        public string Notes { get; set; }
        public DateTime? OrderDate { get; set; }
        public int OrderNum { get; set; }
        public int Payment { get; set; }
        public string PaymentMethod { get; set; }
        /// <summary>
        /// PaymentMethodID is nullable, while Payment and PaymentPromotionID are plain ints that
        /// read 0.
        /// </summary>
        public int? PaymentMethodID { get; set; }
        public string PaymentName { get; set; }
        public int PaymentPromotionID { get; set; }
        public string PaymentPromotionName { get; set; }
        public int QTY { get; set; }
        public string REP { get; set; }
        public decimal Rate { get; set; }
        public string Status { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TAX { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// A plain int here, so a missing value reads 0, unlike CoversOrder's nullable Tracking.
        /// </summary>
        public int Tracking { get; set; }
        public string Zone { get; set; }
        public decimal? franchise_rate { get; set; }
        public bool is_rate_ok { get; set; }
    }
}
