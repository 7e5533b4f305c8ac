using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class Payment
    {
        public string AuthorizationCode { get; set; }
        public string Cardholder { get; set; }
        public string ClientID { get; set; }
        public string ContractID { get; set; }
        public string F4l4 { get; set; }
        public string IpAddress { get; set; }
        public string OrderID { get; set; }
        /// <summary>
        /// Kept verbatim as text, so a value such as "12.50" must be parsed by whatever needs a
        /// number.
        /// </summary>
        public string PaymentAmount { get; set; }
        public string PaymentStatus { get; set; }
        public string RepCode { get; set; }
        public string Result { get; set; }
        public string TransactionID { get; set; }
        public string UserAgent { get; set; }
    }
}
