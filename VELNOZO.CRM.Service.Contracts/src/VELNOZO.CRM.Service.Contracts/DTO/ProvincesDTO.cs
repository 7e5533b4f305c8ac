using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Carries only ShortName; there is no ID or full name alongside it.
    /// </summary>
    public class ProvincesDTO
    {
        public string ShortName { get; set; }
    }
}
