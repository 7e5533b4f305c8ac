using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBIssueMap
    {
        public string Publ { get; set; }
        /// <summary>
        /// QBID is a string, so compare it as text, not as a number.
        /// </summary>
        public string QBID { get; set; }
        public string Tag { get; set; }
        public string Type { get; set; }
    }
}
