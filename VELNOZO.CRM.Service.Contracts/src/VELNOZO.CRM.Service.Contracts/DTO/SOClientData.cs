using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// ID is the only typed member; REP, Coordinator and the contact fields are plain strings.
    /// </summary>
    public class SOClientData
    {
        public string Addr { get; set; }
        public string City { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Coordinator { get; set; }
        public string EMail { get; set; }
        public int ID { get; set; }
        public string Phone { get; set; }
        public string PostCode { get; set; }
        public string REP { get; set; }
    }
}
