using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBTaxesMap
    {
        public string CRMProvince { get; set; }
        public string Company { get; set; }
        /// <summary>
        /// QBTaxID and QBTaxText are kept separately; nothing keeps them consistent.
        /// </summary>
        public string QBTaxID { get; set; }
        public string QBTaxText { get; set; }
    }
}
