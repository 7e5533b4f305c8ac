using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Displaytext with its int PaymentTypeId.
    /// </summary>
    public class PaymentTypeDto
    {
        public string Displaytext { get; set; }
        public int PaymentTypeId { get; set; }
    }
}
