using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Subtotal is the only non-string member; JiraID and Page are plain text.
    /// </summary>
    public class RSApprDetailDTO
    {
        public string ClientName { get; set; }
        public string CoordFullName { get; set; }
        public string JiraID { get; set; }
        public string Page { get; set; }
        public string RepFullName { get; set; }
        public decimal Subtotal { get; set; }
    }
}
