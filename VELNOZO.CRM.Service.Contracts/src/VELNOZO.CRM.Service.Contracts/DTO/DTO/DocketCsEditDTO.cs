/*
 * Carries the editable fields of a docket as plain auto-properties with no logic, so any rule
 * linking these fields is kept by the code that fills or reads it.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketCsEditDTO
    {
        public int Docket { get; set; }
        public int UserId { get; set; }
        public int DocketID { get; set; }
        public string Customer { get; set; }
        public string ArtNotes { get; set; }
        public string JiraID { get; set; }
        public string CSANotes { get; set; }
        public bool ArtApproved { get; set; }
        /// <summary>
        /// Nullable, so an unset date stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? ArtApprovedDate { get; set; }
        public bool RePrint { get; set; }
        public string UserDocketNum { get; set; }
        public string ArtFileName { get; set; }
        public string ArtFilePath { get; set; }
        public int LeadId { get; set; }
        public bool NoExpiryDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
    }
}
