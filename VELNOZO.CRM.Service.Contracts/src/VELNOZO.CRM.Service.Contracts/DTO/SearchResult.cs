using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SearchResult
    {
        public string Company { get; set; }
        /// <summary>
        /// Docket is a string here, while Header is an int.
        /// </summary>
        public string Docket { get; set; }
        public int Header { get; set; }
        public string Name { get; set; }
    }
}
