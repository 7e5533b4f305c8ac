/*
 * Describes one invoice line mostly as text: every amount, quantity, rate and tax value is a
 * string, so callers parse and format numbers themselves. LineID and IsExists are the only
 * non-string members.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExpQBInvoicesOrdersLines
    {
        public string Amount { get; set; }
        public string CRMDesc { get; set; }
        public string ClassRefFullName { get; set; }
        public string ClassRefListID { get; set; }
        public string Desc { get; set; }
        public string IDKey { get; set; }
        /// <summary>
        /// IsExists defaults to false when the object is built without setting it.
        /// </summary>
        public bool IsExists { get; set; }
        public string ItemRefFullName { get; set; }
        public string ItemRefListID { get; set; }
        public int LineID { get; set; }
        public string MonthName { get; set; }
        public string QTY { get; set; }
        public string Rate { get; set; }
        public string SalesTaxCodeRefFullName { get; set; }
        public string SalesTaxCodeRefID { get; set; }
        public string TaxPR { get; set; }
        public string Total { get; set; }
        public string Tracking { get; set; }
        /// <summary>
        /// TxnLineID, IDKey and the ListID strings are stored exactly as given, and nothing here
        /// checks their format.
        /// </summary>
        public string TxnLineID { get; set; }
        public string Type { get; set; }
    }
}
