using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// CRMID and QBID are strings, with Company and QBName alongside.
    /// </summary>
    public class PayMethodMap
    {
        public string CRMID { get; set; }
        public string Company { get; set; }
        public string QBID { get; set; }
        public string QBName { get; set; }
    }
}
