using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBErr
    {
        public string IDKEY { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads DateTime.MinValue, not null.
        /// </summary>
        public DateTime date_time { get; set; }
        public string err_desc { get; set; }
        public string err_field { get; set; }
        public string err_num { get; set; }
        public string err_tbl { get; set; }
        public string initialized { get; set; }
        public bool ischecked { get; set; }
    }
}
