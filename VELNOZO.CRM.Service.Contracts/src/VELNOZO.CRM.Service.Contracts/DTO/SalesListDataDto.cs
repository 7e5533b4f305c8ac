/*
 * Holds one list row of flat display fields: client, rep and mailing text, an integer Circ, the
 * decimals Rate, ArtworkRate, SubTotal, Gst and Total, contract and tracking text, and the ids
 * LeadID, SHID and SDID. Each amount is stored as given, so nothing here computes Total from
 * SubTotal and Gst.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    ///     A row of the magazine sales list (SQLUtils.GetSalesListData)
    /// </summary>
    public class SalesListDataDto
    {
        /// <summary>
        /// Starts false and is the row's only bool.
        /// </summary>
        public bool IsChecked { get; set; }
        public string CompanyName { get; set; }
        public string ClStatus { get; set; }
        public string Category { get; set; }
        public string Rep { get; set; }
        public string CoordREP { get; set; }
        public string MailingName { get; set; }
        public string DispCode { get; set; }
        public string RelMonth { get; set; }
        public string MagTagName { get; set; }
        public string AdSize { get; set; }
        public string Page { get; set; }
        public int Circ { get; set; }
        public decimal Rate { get; set; }
        public decimal ArtworkRate { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Gst { get; set; }
        public decimal Total { get; set; }
        public string OrdStatus { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// Text here, though SalesDetailDto holds ContractNumber as an int?.
        /// </summary>
        public string ContractNumber { get; set; }
        public string TrackingNum { get; set; }
        public string PaymentDisplayText { get; set; }
        public string PaymentMethod { get; set; }
        public string DesignOpt { get; set; }
        public string BookingType { get; set; }
        public string EnteredBy { get; set; }
        /// <summary>
        /// The only nullable field, so a row without an entry date reads null.
        /// </summary>
        public DateTime? EntryDate { get; set; }
        public string LeadSourceName { get; set; }
        /// <summary>
        /// LeadID, SHID and SDID are non-nullable ints, so an unset one reads zero.
        /// </summary>
        public int LeadID { get; set; }
        public int SHID { get; set; }
        public int SDID { get; set; }
    }
}
