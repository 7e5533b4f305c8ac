/*
 * Holds one entry for a docket. Apart from the int DocketNum, every field, including DateEntry and
 * QTY_d, is held as a string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopeDocketInventory
    {
        public string DateEntry { get; set; }
        public string DocketName { get; set; }
        public int DocketNum { get; set; }
        public string ID { get; set; }
        public string QTY_d { get; set; }
        public string SourceID { get; set; }
        public string UserID { get; set; }
    }
}
