using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// HeaderID and StageID are strings. Probability is text here, although QuoutesListView holds
    /// it as an int.
    /// </summary>
    public class QuoutesHeader
    {
        public string Active { get; set; }
        public string AdTerms { get; set; }
        public DateTime? ClosingDate { get; set; }
        public string HeaderID { get; set; }
        public string Notes { get; set; }
        public DateTime? PresentationDate { get; set; }
        public string Probability { get; set; }
        public string QuoteName { get; set; }
        public string StageID { get; set; }
    }
}
