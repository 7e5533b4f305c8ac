using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Single-field holder; Product stays null until something assigns it.
    /// </summary>
    public class SOMTypes
    {
        public string Product { get; set; }
    }
}
