/*
 * Holds an ID, a separate StatusID and a Name; the two ids are independent ints.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MagStatusesDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int StatusID { get; set; }
    }
}
