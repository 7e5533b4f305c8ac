/*
 * Flattens a sale for display. It holds company, status, product and payment text, the order month
 * and number, money columns, audit fields and lead source names, with HeaderID and ID as int keys.
 * Price, Fee, Discount, SubT, Tax, Total and Commission are non-nullable decimals, so a null
 * source value has to be replaced before it is assigned. ContractNumber and TrackNumber are
 * strings here, unlike the nullable int ContractNumber of DigitalOrderDTO.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    ///     A row of the digital sales list (SQLUtils.GetDigitalSalesListData), its columns as the query names them
    /// </summary>
    public class DigitalSalesListDataDTO
    {
        public bool IsChecked { get; set; }
        public string CompanyName { get; set; }
        public string StatusName { get; set; }
        public string category { get; set; }
        public string REP { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// A nullable DateTime, unlike DigitalOrderDTO's non-nullable Month, so an unknown month
        /// stays null.
        /// </summary>
        public DateTime? MonthO { get; set; }
        public int OrdNum { get; set; }
        public string Status { get; set; }
        public int QTY { get; set; }
        public decimal Price { get; set; }
        public decimal Fee { get; set; }
        public decimal Discount { get; set; }
        public decimal SubT { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public decimal Commission { get; set; }
        public string ContractNumber { get; set; }
        public string TrackNumber { get; set; }
        public string PaymentDisplayText { get; set; }
        public string PaymentPromotionText { get; set; }
        public string PaymentMethod { get; set; }
        public string BookingType { get; set; }
        public string EnteredBy { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public string Note { get; set; }
        public string division { get; set; }
        public string LeadSourceName { get; set; }
        public string LeadSourceDetailsName { get; set; }
        /// <summary>
        /// CustomNum and OrdNum are plain ints that read 0 when unset.
        /// </summary>
        public int CustomNum { get; set; }
        public int HeaderID { get; set; }
        public int ID { get; set; }
    }
}
