using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBLogData
    {
        /// <summary>
        /// Non-nullable, so an unset date reads DateTime.MinValue.
        /// </summary>
        public DateTime log_date { get; set; }
        public string log_text { get; set; }
        public string log_text_mask { get; set; }
    }
}
