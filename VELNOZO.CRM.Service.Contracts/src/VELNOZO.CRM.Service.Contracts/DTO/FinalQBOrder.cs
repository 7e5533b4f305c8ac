/*
 * Flattens one invoice header into strings and a few numbers. The account, class, currency,
 * customer, template, terms and sales-rep references each come as a FullName/ListID pair. The
 * bill-to address is split into five lines plus city, state and postal code. Nothing is parsed or
 * checked here, so the code that fills and reads this object owns every format.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class FinalQBOrder
    {
        public string ARAccountRef_FullName { get; set; }
        public string ARAccountRef_ListID { get; set; }
        public string BillAddress_Addr1 { get; set; }
        public string BillAddress_Addr2 { get; set; }
        public string BillAddress_Addr3 { get; set; }
        public string BillAddress_Addr4 { get; set; }
        public string BillAddress_Addr5 { get; set; }
        public string BillAddress_City { get; set; }
        public string BillAddress_PostalCode { get; set; }
        public string BillAddress_State { get; set; }
        public string ClassRef_FullName { get; set; }
        public string ClassRef_ListID { get; set; }
        public string ContactName { get; set; }
        public string CurrencyRefListID { get; set; }
        public string CurrencyRef_FullName { get; set; }
        public string CustomerRef_FullName { get; set; }
        public string CustomerRef_ListID { get; set; }
        public string CustomerSalesTaxCodeRef_FullName { get; set; }
        public string CustomerSalesTaxCodeRef_ListID { get; set; }
        /// <summary>
        /// DueDate, ShipDate, TxnDate and TimeCreated are strings, so their text is kept exactly as
        /// supplied, with no date conversion.
        /// </summary>
        public string DueDate { get; set; }
        /// <summary>
        /// Err_Desc and order_ok sit beside the data. order_ok defaults to false until a caller
        /// sets it.
        /// </summary>
        public string Err_Desc { get; set; }
        /// <summary>
        /// ExchangeRate, SalesTaxTotal and SubTotal are float, which holds about seven significant
        /// digits, so large sums can be rounded. SalesTaxPercentage is a string instead.
        /// </summary>
        public float ExchangeRate { get; set; }
        public bool IsIsFinanceCharge { get; set; }
        public bool IsPending { get; set; }
        public string Month { get; set; }
        public string PaymentMethod { get; set; }
        public string PrePrinted { get; set; }
        public string RefNum { get; set; }
        public string SalesRep_FullName { get; set; }
        public string SalesRep_ListID { get; set; }
        public string SalesTaxPercentage { get; set; }
        public float SalesTaxTotal { get; set; }
        public string ShipDate { get; set; }
        public string Status { get; set; }
        public float SubTotal { get; set; }
        public string TemplateRef_FullName { get; set; }
        public string TemplateRef_ListID { get; set; }
        public string TermsRef_FullName { get; set; }
        public string TermsRef_ListID { get; set; }
        public string TimeCreated { get; set; }
        public string Tracking { get; set; }
        public string TxnDate { get; set; }
        public string TxnID { get; set; }
        /// <summary>
        /// leadid and shid are strings here, while ExpQBInvoicesHD keeps LEADID and SHID as ints,
        /// so moving a value between them needs a conversion.
        /// </summary>
        public string leadid { get; set; }
        public bool order_ok { get; set; }
        public string shid { get; set; }
    }
}
