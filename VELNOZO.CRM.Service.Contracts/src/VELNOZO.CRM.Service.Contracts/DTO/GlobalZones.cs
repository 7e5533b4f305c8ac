/*
 * Pairs a Camp string with a Zone string; both are null until set.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class GlobalZones
    {
        public string Camp { get; set; }
        public string Zone { get; set; }
    }
}
