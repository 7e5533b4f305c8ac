/*
 * Pairs a list of string values with one int Type. The list has no initializer, so it stays null
 * until a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoverAvailablePresetSavingCandidates
    {
        public List<string> SetValueL { get; set; }
        public int Type { get; set; }
    }
}
