/*
 * Pairs an int Id with a Size string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvSizes
    {
        public int Id { get; set; }
        public string Size { get; set; }
    }
}
