using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SHInfo
    {
        public string Category { get; set; }
        public string Coord { get; set; }
        /// <summary>
        /// The only nullable member; the rest are plain strings.
        /// </summary>
        public DateTime? DateAssigned { get; set; }
        public string IndustryCategory { get; set; }
        public string LeadSourceDetailsName { get; set; }
        public string LeadSourceName { get; set; }
    }
}
