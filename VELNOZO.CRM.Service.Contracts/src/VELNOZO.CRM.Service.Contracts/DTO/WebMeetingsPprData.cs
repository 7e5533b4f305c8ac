/*
 * Figures attached to a meeting: average sale, close price, requested quote and quote price as
 * decimals. It also holds a result id, the main interest text, and Sold and FollowUp flags.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebMeetingsPprData
    {
        public decimal CustomerAverageSale { get; set; }
        public decimal CustomerClosePrice { get; set; }
        public decimal CustomerLeadRequestQuote { get; set; }
        public bool FollowUp { get; set; }
        public string MainInterest { get; set; }
        public decimal QuotePrice { get; set; }
        public int ResultID { get; set; }
        public bool Sold { get; set; }
    }
}
