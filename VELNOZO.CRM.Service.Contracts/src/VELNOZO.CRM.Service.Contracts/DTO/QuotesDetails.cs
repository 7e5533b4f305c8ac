using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Same members as QuoteDetailsInfo, but as strings plus IsChecked, so converting needs
    /// explicit parsing.
    /// </summary>
    public class QuotesDetails
    {
        public string Product { get; set; }
        public string ProductDetail { get; set; }
        public string QTY { get; set; }
        public string Rate { get; set; }
        public string SubTotal { get; set; }
        public bool IsChecked { get; set; }
    }
}
