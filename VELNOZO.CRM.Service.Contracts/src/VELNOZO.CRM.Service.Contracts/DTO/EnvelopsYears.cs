/*
 * Wraps a single Year kept as a string, so no numeric range applies to it.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsYears
    {
        public string Year { get; set; }
    }
}
