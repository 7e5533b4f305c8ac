/*
 * Holds four totals: Cliets and Quotes as decimals, Leads and LeadsHP as ints.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DashPipe
    {
        public decimal Cliets { get; set; }
        public int Leads { get; set; }
        public int LeadsHP { get; set; }
        public decimal Quotes { get; set; }
    }
}
