/*
 * Names an order by company, order id and type, each kept as a string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SynchronizeInvStatusCRM
    {
        public string Company { get; set; }
        public string OrderID { get; set; }
        public string Type { get; set; }
    }
}
