using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Nullable members keep a missing amount distinct from zero; SubTotal is stored, not computed.
    /// </summary>
    public class QuoteDetailsInfo
    {
        public string Product { get; set; }
        public string ProductDetail { get; set; }
        public int? Quantity { get; set; }
        public decimal? Rate { get; set; }
        public decimal? SubTotal { get; set; }
    }
}
