/*
 * Pairs an area name with an integer id and holds no behaviour.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SoloCampaignDTO
    {
        public string Area { get; set; }
        public int ID { get; set; }
    }
}
