/*
 * Carries only the StageID, an int that defaults to 0.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OpportunityCloseParam
    {
        public int StageID { get; set; }
    }
}
