/*
 * Holds an integer ID and a Name.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MagReleasePubl
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
