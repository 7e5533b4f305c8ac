using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QuotesInfo
    {
        public string CompanyName { get; set; }
        public DateTime? QuoteClosed { get; set; }
        public DateTime? QuoteCreated { get; set; }
        public List<QuoteDetailsInfo> QuoteDetails { get; set; }
        public int QuoteID { get; set; }
        public DateTime? QuoteModified { get; set; }
        public string QuoteName { get; set; }
        public DateTime? QuotePresentation { get; set; }
        /// <summary>
        /// A string here, unlike the int Probability of QuoutesListView.
        /// </summary>
        public string QuoteProbability { get; set; }
        public string QuoteQwner { get; set; }
        public string QuoteStage { get; set; }
    }
}
