using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Active is a string, not a bool; PromotionId is the only typed member.
    /// </summary>
    public class PromotionDto
    {
        public string Active { get; set; }
        public string Name { get; set; }
        public int PromotionId { get; set; }
        public string ShortName { get; set; }
    }
}
