/*
 * Holds a docket's art approval, art file, notes, expiry and reprint details for one customer and
 * lead. ArtApproved and ExpiryDate each have a string form that is assigned on its own.
 * NoExpiryDate is a separate bool, so an unset ExpiryDate (null) and NoExpiryDate being true are
 * independent states.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketCsDTO
    {
        public bool ArtApproved { get; set; }
        public DateTime? ArtApprovedDate { get; set; }
        public string ArtApprovedDateStr { get; set; }
        public string ArtFileName { get; set; }
        public string ArtFilePath { get; set; }
        public string ArtNotes { get; set; }
        public string Customer { get; set; }
        public int Docket { get; set; }
        public int DocketID { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string ExpiryDateStr { get; set; }
        public string JiraID { get; set; }
        public int LeadId { get; set; }
        public bool NoExpiryDate { get; set; }
        /// <summary>
        /// RePrint is a bool, and RePrintDate is nullable, so the flag and the date can disagree.
        /// </summary>
        public bool RePrint { get; set; }
        public DateTime? RePrintDate { get; set; }
        public string UserDocketNum { get; set; }
    }
}
