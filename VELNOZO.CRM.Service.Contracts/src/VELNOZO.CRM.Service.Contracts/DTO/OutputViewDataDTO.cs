/*
 * Holds a single Docket string, which is null until set.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OutputViewDataDTO
    {
        public string Docket { get; set; }
    }
}
