/*
 * Holds only an ID, typed as a string rather than an int.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class LeadSourcesDTO
    {
        public string ID { get; set; }
    }
}
