/*
 * Holds an id, a name and a Def string, with no behaviour of its own.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SubscriptionMailingScheduleDTO
    {
        public string Def { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
