/*
 * Holds a Zone string with three int counts, CircA, CircH and CircJ, each 0 until set.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvAreasQTY
    {
        public int CircA { get; set; }
        public int CircH { get; set; }
        public int CircJ { get; set; }
        public string Zone { get; set; }
    }
}
