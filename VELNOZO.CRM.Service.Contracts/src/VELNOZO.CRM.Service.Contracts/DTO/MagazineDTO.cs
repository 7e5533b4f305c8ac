/*
 * Holds an Id, a Name and a ShortName, with an Active flag kept as a string rather than a bool.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MagazineDTO
    {
        public string Active { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }
}
