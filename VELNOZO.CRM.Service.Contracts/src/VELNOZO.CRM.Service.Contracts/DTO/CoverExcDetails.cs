/*
 * Carries six values, all strings except the int order_num. The strings read null and order_num
 * reads 0 until set.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoverExcDetails
    {
        public string code { get; set; }
        public string company { get; set; }
        public string cover { get; set; }
        public int order_num { get; set; }
        public string rep { get; set; }
        public string zones { get; set; }
    }
}
