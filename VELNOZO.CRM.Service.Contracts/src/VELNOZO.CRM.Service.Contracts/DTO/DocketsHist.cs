/*
 * Holds an operation date and user name, with a string for each of eleven stages. These stages
 * line up with the status bools of DocksDTO, except CreateReceived (CreativeReceived there) and
 * SentToPrint (SToPrint there).
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketsHist
    {
        public string ApprToPrint { get; set; }
        public string Approved { get; set; }
        public string Bindery { get; set; }
        public string CreateReceived { get; set; }
        public string CreativeCompleted { get; set; }
        public string CreativeRevision { get; set; }
        public string DelVer { get; set; }
        public string Mailed { get; set; }
        public string OnProof { get; set; }
        public DateTime? OperationDate { get; set; }
        public string Printing { get; set; }
        public string SentToPrint { get; set; }
        public string UserName { get; set; }
    }
}
