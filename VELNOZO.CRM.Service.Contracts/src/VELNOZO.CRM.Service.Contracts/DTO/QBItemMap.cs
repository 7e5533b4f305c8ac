using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBItemMap
    {
        /// <summary>
        /// ADSize is a string here, unlike the numeric ad size members on other types.
        /// </summary>
        public string ADSize { get; set; }
        public string PReq { get; set; }
        public string QBID { get; set; }
        public string Type { get; set; }
    }
}
