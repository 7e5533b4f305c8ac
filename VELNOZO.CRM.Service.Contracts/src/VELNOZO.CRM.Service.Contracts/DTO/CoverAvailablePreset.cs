/*
 * Carries a string SetValue together with an int UserID and an int type.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoverAvailablePreset
    {
        public string SetValue { get; set; }
        public int UserID { get; set; }
        public int type { get; set; }
    }
}
