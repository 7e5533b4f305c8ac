/*
 * Pairs an ID with an integer ProbabilityValue; no range is enforced here.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MeetingProbabilityDTO
    {
        public int ID { get; set; }
        public int ProbabilityValue { get; set; }
    }
}
