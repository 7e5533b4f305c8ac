/*
 * Pairs an integer ID with a type name; plain settable properties.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CampTypeDTO
    {
        public int ID { get; set; }
        public string Type { get; set; }
    }
}
