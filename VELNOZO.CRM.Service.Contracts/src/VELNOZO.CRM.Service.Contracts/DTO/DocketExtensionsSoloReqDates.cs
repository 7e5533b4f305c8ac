/*
 * Row of extension and requested-date data for a docket, mailing and drop. ExtDate, ExtEarlyDate,
 * DueDate and ShipDeadLine are optional dates, held beside quantities, SOM and area fields and the
 * ASAP and PT flags.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketExtensionsSoloReqDates
    {
        public int docket_num { get; set; }
        public int mailing_id { get; set; }
        public string mailing_name { get; set; }
        public DateTime? ExtDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string SOM { get; set; }
        public string type { get; set; }
        public int ID { get; set; }
        public string oper { get; set; }
        public int SoloQty { get; set; }
        public string DropId { get; set; }
        public int SoloDropTypeId { get; set; }
        public string SoloDropType { get; set; }
        /// <summary>
        /// PcsOrdered and PcsOrderedSum are separate stored ints; nothing here sums one into the
        /// other.
        /// </summary>
        public int PcsOrdered { get; set; }
        public int SOMId { get; set; }
        public int PcsOrderedSum { get; set; }
        public DateTime? ExtEarlyDate { get; set; }
        public bool ASAP { get; set; }
        public bool PT { get; set; }
        public int SoloCampArea_id { get; set; }
        public string Area { get; set; }
        public DateTime? ShipDeadLine { get; set; }
    }
}
