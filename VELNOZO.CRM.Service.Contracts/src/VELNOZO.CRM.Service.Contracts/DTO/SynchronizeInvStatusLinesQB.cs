/*
 * Pairs a CRMLineID with a TxnLineID; Deleted is stored as a string, not as a bool.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SynchronizeInvStatusLinesQB
    {
        public string CRMLineID { get; set; }
        public string Deleted { get; set; }
        public string TxnLineID { get; set; }
    }
}
