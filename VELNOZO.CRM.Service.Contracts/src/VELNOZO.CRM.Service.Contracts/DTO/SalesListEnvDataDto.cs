/*
 * Holds one row of text, quantity and amount fields plus LeadID and HeaderID; it shares only part
 * of the shape of SalesListDataDto, using Client, REP and Mailing where that class has
 * CompanyName, Rep and MailingName.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    ///     A row of the envelope sales list (SQLUtils.SalesEnvData)
    /// </summary>
    public class SalesListEnvDataDto
    {
        public string Client { get; set; }
        public string ClStatus { get; set; }
        public string REP { get; set; }
        public string Mailing { get; set; }
        public int OrderNum { get; set; }
        /// <summary>
        /// DockNum is nullable while OrderNum is not, so an unset docket reads null and an unset
        /// order number reads zero.
        /// </summary>
        public int? DockNum { get; set; }
        public string Status { get; set; }
        public string Size { get; set; }
        public string Stock { get; set; }
        /// <summary>
        /// An int, while SubTotal and Total are decimals; nothing here relates the quantity to
        /// either amount.
        /// </summary>
        public int TotalQTYOrder { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        public string ContractNumber { get; set; }
        public string Tracking { get; set; }
        public string EnteredBy { get; set; }
        public DateTime? DateCreated { get; set; }
        public string PaymentMethod { get; set; }
        public string BookingType { get; set; }
        public int LeadID { get; set; }
        public int HeaderID { get; set; }
        public bool IsChecked { get; set; }
    }
}
