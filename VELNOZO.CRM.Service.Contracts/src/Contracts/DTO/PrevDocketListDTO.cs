/*
 * Row shape for a docket: its number and quantity, several descriptive text fields and an optional
 * creation date.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PrevDocletDTO
    {
        public int docket_num { get; set; }
        public string username { get; set; }
        public string name { get; set; }
        public string NonActiveStr { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public int docket_qty { get; set; }
        public string mailing { get; set; }
        public string rep { get; set; }
        /// <summary>
        /// Null when no creation date has been set.
        /// </summary>
        public DateTime? date_created { get; set; }
    }
}
