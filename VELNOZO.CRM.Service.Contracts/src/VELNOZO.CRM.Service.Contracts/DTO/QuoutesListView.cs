using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QuoutesListView
    {
        public string Active { get; set; }
        public string Client { get; set; }
        public string ClientStage { get; set; }
        public DateTime? ClosingDate { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public DateTime? PresentationDate { get; set; }
        /// <summary>
        /// An int here, so text from QuoutesHeader needs parsing, and an unparsable value cannot be
        /// stored.
        /// </summary>
        public int Probability { get; set; }
        public string QouteName { get; set; }
        public string REP { get; set; }
        /// <summary>
        /// Non-nullable, so an unset subtotal reads 0.
        /// </summary>
        public decimal SSubT { get; set; }
        public string Stage { get; set; }
    }
}
