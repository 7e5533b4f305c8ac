using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Same members as ReleaseDto plus DesignName and DesignOptId.
    /// </summary>
    public class ReleaseWithDesignOptDto
    {
        public int Circulation { get; set; }
        public string DesignName { get; set; }
        public int DesignOptId { get; set; }
        public string DisplayCode { get; set; }
        public string Division { get; set; }
        public bool IsChecked { get; set; }
        public string MailingName { get; set; }
        public string Month { get; set; }
        /// <summary>
        /// Cannot hold null, so an unknown month reads 0.
        /// </summary>
        public int MonthNum { get; set; }
        public string My { get; set; }
        public int ReleaseId { get; set; }
    }
}
