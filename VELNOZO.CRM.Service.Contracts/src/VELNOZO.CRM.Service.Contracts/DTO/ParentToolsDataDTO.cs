using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ParentToolsDataDTO
    {
        /// <summary>
        /// Carries one record with integer ID and InternalID and the text fields Name, Status and
        /// Active; Active is a string, not a bool.
        /// </summary>
        public string Active { get; set; }
        public int ID { get; set; }
        public int InternalID { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
    }
}
