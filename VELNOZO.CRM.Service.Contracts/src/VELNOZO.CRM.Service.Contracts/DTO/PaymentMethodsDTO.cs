using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// PaymentMethodID is nullable, so "none" is kept apart from 0.
    /// </summary>
    public class PaymentMethodsDTO
    {
        public string PaymentMethod { get; set; }
        public int? PaymentMethodID { get; set; }
    }
}
