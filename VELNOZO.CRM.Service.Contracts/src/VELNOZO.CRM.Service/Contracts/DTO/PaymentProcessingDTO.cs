/*
 * Holds a contract's payment details: option, status and transaction ID, plus an amount and a
 * transaction date that are nullable and can be left unset.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Для сохранения данных контрактов
    /// </summary>
    public class PaymentContractData
    {
        public string PaymentOption { get; set; }
        public string PaymentStatus { get; set; }
        public decimal? Amount { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string TransactionID { get; set; }
    }
}
