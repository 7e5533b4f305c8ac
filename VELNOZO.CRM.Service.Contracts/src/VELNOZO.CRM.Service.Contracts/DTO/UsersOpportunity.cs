/*
 * Groups a list of OpportunityStatistics under one supervisor, given by id and name.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class UsersOpportunity
    {
        public List<OpportunityStatistics> Stats { get; set; }
        public int SupervisorID { get; set; }
        public string SupervisorName { get; set; }
    }
}
