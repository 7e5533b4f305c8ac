using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// A name and id pair.
    /// </summary>
    public class PaymentPromotionDto
    {
        public string Name { get; set; }
        public int PaymentPromotionId { get; set; }
    }
}
