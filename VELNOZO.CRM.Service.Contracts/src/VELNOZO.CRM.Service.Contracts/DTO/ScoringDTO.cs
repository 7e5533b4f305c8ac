using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Same Def, ID and Name shape as SubscriptionMailingScheduleDTO.
    /// </summary>
    public class ScoringDTO
    {
        public string Def { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
