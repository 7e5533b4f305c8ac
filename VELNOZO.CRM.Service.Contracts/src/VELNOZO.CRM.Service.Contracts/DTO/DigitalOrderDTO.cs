/*
 * Holds one digital order line with its pricing, payment, contract and audit fields. Commission,
 * Discount, Fee, Price, SubTotal, Tax and Total are non-nullable decimals that read 0 when unset,
 * and only FranchiseRate is nullable. The month is held three ways: Month as a DateTime, MonthDisp
 * as text and MonthNum as an int. Nothing here keeps them in step, so each has to be assigned on
 * its own.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DigitalOrderDTO
    {
        public string BookingTypeID { get; set; }
        public decimal Commission { get; set; }
        public DateTime? ContractDate { get; set; }
        /// <summary>
        /// A nullable int, whereas DigitalSalesListDataDTO carries ContractNumber as a string.
        /// </summary>
        public int? ContractNumber { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public decimal Discount { get; set; }
        public string EnteredBy { get; set; }
        public decimal Fee { get; set; }
        public decimal? FranchiseRate { get; set; }
        public int HeaderID { get; set; }
        public int ID { get; set; }
        public bool IsChecked { get; set; }
        public string ModificationReason { get; set; }
        /// <summary>
        /// Non-nullable, so an unset Month reads DateTime.MinValue, not null.
        /// </summary>
        public DateTime Month { get; set; }
        public string MonthDisp { get; set; }
        public int MonthNum { get; set; }
        public string Notes { get; set; }
        public int OrderNum { get; set; }
        public int PaymentDetail { get; set; }
        public string PaymentMethod { get; set; }
        public int PaymentMethodID { get; set; }
        public string PaymentName { get; set; }
        public string PaymentPromotionID { get; set; }
        public decimal Price { get; set; }
        public string ProductName { get; set; }
        public int PruductID { get; set; }
        public int QTY { get; set; }
        public string REP { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// A string, even though HeaderID beside it is an int.
        /// </summary>
        public string SalesHeaderID { get; set; }
        public string Status { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public string TrackingNumberStr { get; set; }
        public string Year { get; set; }
    }
}
