/*
 * Holds one invoice as typed values: references and numbers as strings, amounts, rates and tax as
 * double, and every date as a non-nullable DateTime. Unlike FinalQBOrder, the dates here are real
 * DateTime values, so a missing one reads as DateTime.MinValue rather than null or empty text.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class InvoiceDto
    {
        public string ARAccountRef { get; set; }
        /// <summary>
        /// Amounts are double, a binary floating-point type, so a cent value such as 0.10 is not
        /// stored exactly.
        /// </summary>
        public double AppliedAmount { get; set; }
        public double BalanceRemaining { get; set; }
        public string ClassRef { get; set; }
        public string CustomerRef { get; set; }
        /// <summary>
        /// DueDate, ShipDate, TimeCreated, TimeModified and TxnDate cannot be null. A caller must
        /// test for DateTime.MinValue to spot an unset date.
        /// </summary>
        public DateTime DueDate { get; set; }
        public string EditSequence { get; set; }
        public double ExchangeRate { get; set; }
        public string FOB { get; set; }
        public bool IsFinanceCharge { get; set; }
        public bool IsPending { get; set; }
        public string ItemSalesTaxRef { get; set; }
        public string Memo { get; set; }
        public string PONumber { get; set; }
        public string RefNumber { get; set; }
        public string SalesRepRef { get; set; }
        public double SalesTaxPercentage { get; set; }
        public double SalesTaxTotal { get; set; }
        public string ShipAddress { get; set; }
        public string ShipAddressBlock { get; set; }
        public DateTime ShipDate { get; set; }
        public double Subtotal { get; set; }
        public string TemplateRef { get; set; }
        public DateTime TimeCreated { get; set; }
        public DateTime TimeModified { get; set; }
        public DateTime TxnDate { get; set; }
        public string TxnID { get; set; }
        public int TxnNumber { get; set; }
        public string Type { get; set; }
    }
}
