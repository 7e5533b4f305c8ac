/*
 * Holds one order row for invoice export: quantities and rates for several line kinds, tax,
 * shipping and totals, plus month, tracking and payment text. No total is computed here. SubTotal,
 * GST and Total are stored as given, so they agree only if the code that fills them makes them
 * agree.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExpQBInvoicesOrders
    {
        public int Banner { get; set; }
        public int CoverID { get; set; }
        /// <summary>
        /// EntryDate is the only nullable member, so a missing date stays null while every other
        /// number defaults to 0.
        /// </summary>
        public DateTime? EntryDate { get; set; }
        /// <summary>
        /// Money values use decimal. TaxPr is an int, so it cannot hold a fractional percentage.
        /// </summary>
        public decimal GST { get; set; }
        public string ItemMap { get; set; }
        public string Mailing { get; set; }
        public string MonthName { get; set; }
        public int MonthNum { get; set; }
        public int OrderID { get; set; }
        public string OrderNum { get; set; }
        public int POQTY { get; set; }
        public decimal PORate { get; set; }
        public string Page { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentType { get; set; }
        public int QTY { get; set; }
        public decimal Rate { get; set; }
        public decimal Shipping { get; set; }
        public string Size { get; set; }
        public int SizeID { get; set; }
        public int SoloQTY { get; set; }
        public decimal SoloRate { get; set; }
        public decimal SubTotal { get; set; }
        public int TaxPr { get; set; }
        public decimal Total { get; set; }
        public string Tracking { get; set; }
        public string Type { get; set; }
    }
}
