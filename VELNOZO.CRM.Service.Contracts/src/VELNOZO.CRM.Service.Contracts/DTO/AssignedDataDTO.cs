/*
 * A plain record of an ID with two name strings, unvalidated.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class AssignedDataDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string SName { get; set; }
    }
}
