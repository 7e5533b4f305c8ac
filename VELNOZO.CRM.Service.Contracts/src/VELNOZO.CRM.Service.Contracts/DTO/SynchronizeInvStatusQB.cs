/*
 * Carries a TxnID with its company, status and type, every field a plain string.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SynchronizeInvStatusQB
    {
        public string Company { get; set; }
        public string Status { get; set; }
        public string TxnID { get; set; }
        public string Type { get; set; }
    }
}
