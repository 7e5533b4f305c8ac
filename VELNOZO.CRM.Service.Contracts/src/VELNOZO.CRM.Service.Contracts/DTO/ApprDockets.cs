/*
 * Holds three settable values together, with no behaviour or checks.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ApprDockets
    {
        public string Approval { get; set; }
        public int CoverID { get; set; }
        public int DockNum { get; set; }
    }
}
