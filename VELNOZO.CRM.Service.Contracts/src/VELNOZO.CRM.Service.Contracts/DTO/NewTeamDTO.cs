/*
 * Holds an ID and a SupervisorID, with a Removed flag kept as a string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class NewTeamDTO
    {
        public int ID { get; set; }
        public string Removed { get; set; }
        public int SupervisorID { get; set; }
    }
}
