using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RSMetaHistory
    {
        public string Assigned { get; set; }
        public DateTime? Date_Modified { get; set; }
        public string Param { get; set; }
        /// <summary>
        /// Value and StrValue are separate strings, and Date_Modified is nullable.
        /// </summary>
        public string StrValue { get; set; }
        public string User { get; set; }
        public string Value { get; set; }
    }
}
