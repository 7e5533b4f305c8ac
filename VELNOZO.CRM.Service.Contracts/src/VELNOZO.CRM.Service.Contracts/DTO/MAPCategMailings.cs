/*
 * Holds ids and names for a category and an area, a mailing id, a display code and an int month.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MAPCategMailings
    {
        public string area { get; set; }
        public int area_id { get; set; }
        public int categid { get; set; }
        public string categname { get; set; }
        public string dispcode { get; set; }
        public int mailingid { get; set; }
        public int month { get; set; }
    }
}
