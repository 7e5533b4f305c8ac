using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// All members are strings, so Deadline and Circ arrive as text and need parsing before
    /// comparison.
    /// </summary>
    public class ProdData
    {
        public string CPWeek { get; set; }
        public string Circ { get; set; }
        public string Deadline { get; set; }
        public string Mnum { get; set; }
        public string StatusName { get; set; }
    }
}
