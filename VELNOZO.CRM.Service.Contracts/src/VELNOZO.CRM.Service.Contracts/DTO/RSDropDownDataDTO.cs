using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RSDropDownDataDTO
    {
        /// <summary>
        /// A string, not a bool, so its values are text.
        /// </summary>
        public string HasDate { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
