/*
 * Holds one invoice line. Amount is a float while Quantity and Rate are strings, so Amount is not
 * derived from them here. The item, class and sales tax code references come as ListID/FullName
 * pairs.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class FinalQBOrderLines
    {
        public float Amount { get; set; }
        public string ClassRef_FullName { get; set; }
        public string ClassRef_ListID { get; set; }
        public string Desc { get; set; }
        public string ID { get; set; }
        public string IDKEY { get; set; }
        /// <summary>
        /// IsExists defaults to false. ID, IDKEY, TxnLineID, lead_id and shid are all strings.
        /// </summary>
        public bool IsExists { get; set; }
        public string ItemRef_ListID { get; set; }
        public string ItenRef_FullName { get; set; }
        public string Quantity { get; set; }
        public string Rate { get; set; }
        public string SalesTaxCodeRef_FullName { get; set; }
        public string SalesTaxCodeRef_ListID { get; set; }
        public string TxnLineID { get; set; }
        public string Type { get; set; }
        public string lead_id { get; set; }
        public string shid { get; set; }
    }
}
