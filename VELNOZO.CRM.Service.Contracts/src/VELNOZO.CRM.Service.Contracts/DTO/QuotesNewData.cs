using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QuotesNewData
    {
        public string Attch { get; set; }
        public string Category { get; set; }
        public string City { get; set; }
        public string CompAddr { get; set; }
        public string CompName { get; set; }
        public int ContractID { get; set; }
        public string ContractNum { get; set; }
        public decimal ContractSubTotal { get; set; }
        public string Country { get; set; }
        public string CpmpContact { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Mailing { get; set; }
        public int OrderID { get; set; }
        public decimal OrderSubtotal { get; set; }
        public string Phone { get; set; }
        public string Product { get; set; }
        public string Province { get; set; }
        public int QTY { get; set; }
        /// <summary>
        /// The three rates are independent; nothing here picks one or multiplies it by QTY.
        /// </summary>
        public decimal Rate { get; set; }
        public decimal RatePO { get; set; }
        public decimal RateSolo { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public int lead_id { get; set; }
    }
}
