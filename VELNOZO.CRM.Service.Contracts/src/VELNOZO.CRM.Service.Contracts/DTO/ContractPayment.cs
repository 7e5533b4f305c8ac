/*
 * One payment on a contract, linked by ContractID, with a decimal PaymentAmount; TransactionDate
 * is a string, not a DateTime.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ContractPayment
    {
        public int ContractID { get; set; }
        public int ID { get; set; }
        public decimal PaymentAmount { get; set; }
        public int PaymentOptionID { get; set; }
        public string PaymentStatus { get; set; }
        public string TransactionDate { get; set; }
    }
}
