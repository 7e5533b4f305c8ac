/*
 * Holds a single Name string and nothing else.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class FranchiseProductionTotalDTO
    {
        public string Name { get; set; }
    }
}
