using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBReferences
    {
        /// <summary>
        /// FullName and ListID are set independently; nothing ties one to the other.
        /// </summary>
        public string FullName { get; set; }
        public string ListID { get; set; }
    }
}
