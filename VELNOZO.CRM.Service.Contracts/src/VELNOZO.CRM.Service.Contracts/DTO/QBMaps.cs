using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBMaps
    {
        /// <summary>
        /// ID is a string, unlike the int ID members of most other types.
        /// </summary>
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
