/*
 * Pairs an integer ID with a Name.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OrdersStatusDto
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
