/*
 * Holds an int Id with a Name and Notes for one order type.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvOrderType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
    }
}
