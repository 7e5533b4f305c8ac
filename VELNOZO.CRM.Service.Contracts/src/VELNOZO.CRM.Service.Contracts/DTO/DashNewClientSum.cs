/*
 * Holds four int counters, CallIn, Other, SelfGenerated and TeleNarketing, each 0 until set.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DashNewClientSum
    {
        public int CallIn { get; set; }
        public int Other { get; set; }
        public int SelfGenerated { get; set; }
        public int TeleNarketing { get; set; }
    }
}
