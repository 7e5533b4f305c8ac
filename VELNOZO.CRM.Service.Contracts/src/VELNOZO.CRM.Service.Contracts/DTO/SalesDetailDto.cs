using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SalesDetailDto
    {
        public string AcctNote { get; set; }
        public string AdSize { get; set; }
        public decimal ArtworkRate { get; set; }
        /// <summary>
        /// Balance and Deposit are stored values; nothing here subtracts either from Total.
        /// </summary>
        public decimal Balance { get; set; }
        public string BookingType { get; set; }
        public int BookingTypeID { get; set; }
        /// <summary>
        /// A decimal here, while SalesListDataDto holds Circ as an int.
        /// </summary>
        public decimal Circulation { get; set; }
        public string CleapDeals { get; set; }
        public string ContractCanceled { get; set; }
        public DateTime? ContractDate { get; set; }
        public int? ContractLength { get; set; }
        public int? ContractNumber { get; set; }
        public string CoverLogo { get; set; }
        public DateTime? DateCancelled { get; set; }
        public decimal Deposit { get; set; }
        public string DesignOpt { get; set; }
        public string DisplayCode { get; set; }
        public string EnterBy { get; set; }
        public DateTime? EntryDate { get; set; }
        public string Exclusive { get; set; }
        /// <summary>
        /// FinAppr is a nullable bool with a separate FinApprStr text and FinApprDate, so three
        /// properties describe one approval, and none of them updates the others.
        /// </summary>
        public bool? FinAppr { get; set; }
        public DateTime? FinApprDate { get; set; }
        public string FinApprStr { get; set; }
        public decimal Gst { get; set; }
        public int Id { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Text, not a bool.
        /// </summary>
        public string IsInQB_str { get; set; }
        public string MailingName { get; set; }
        public string Mailingnum { get; set; }
        public string MgrNote { get; set; }
        public string ModBy { get; set; }
        public string ModificationReason { get; set; }
        /// <summary>
        /// Nullable, so an unset value reads null and can be told apart from an explicit zero.
        /// </summary>
        public decimal? OverWriteCom { get; set; }
        public string Page { get; set; }
        public string PaymentMethod { get; set; }
        public int? PaymentMethodID { get; set; }
        public string Paymentdisplaytext { get; set; }
        public string QRCode { get; set; }
        public decimal Rate { get; set; }
        public string ReasonCanceled { get; set; }
        public string ReleaseMonth { get; set; }
        public string RunOut { get; set; }
        public string SalesDivision { get; set; }
        public string SignedContract { get; set; }
        public decimal SubTotal { get; set; }
        /// <summary>
        /// Stored, not computed: with SubTotal = 100 and Gst = 5 it still reads zero until set.
        /// </summary>
        public decimal Total { get; set; }
        /// <summary>
        /// TrackNumber, TrackingNumber and TrackingNumberINT are three separate properties, two
        /// strings and one nullable int; nothing keeps them in step.
        /// </summary>
        public string TrackNumber { get; set; }
        public string TrackingNumber { get; set; }
        public int? TrackingNumberINT { get; set; }
        public DateTime? date_modified { get; set; }
    }
}
