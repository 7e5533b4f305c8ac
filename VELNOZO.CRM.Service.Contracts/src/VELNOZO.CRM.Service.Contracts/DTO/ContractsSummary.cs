/*
 * Summarises one contract with its client, opportunity and decimal Total, and lists its
 * SalesOrderContracts in Orders.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ContractsSummary
    {
        public int ClientID { get; set; }
        public string CompanyName { get; set; }
        public int ContractID { get; set; }
        public string ContractNum { get; set; }
        public string CreatedDate { get; set; }
        public int OpportunityID { get; set; }
        /// <summary>
        /// Orders is null until set, so callers reading it must allow for that.
        /// </summary>
        public List<SalesOrderContracts> Orders { get; set; }
        public string Status { get; set; }
        public decimal Total { get; set; }
    }
}
