/*
 * Holds a docket number with its status id and status text, plus the ApprToPrint flag. A second
 * bool, ShowApprToPrint, is set independently of it.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketShortData
    {
        public bool ApprToPrint { get; set; }
        public int DocketNum { get; set; }
        public bool ShowApprToPrint { get; set; }
        public int StatusID { get; set; }
        public string StausStr { get; set; }
    }
}
