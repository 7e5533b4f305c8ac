using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PublicationsDTO
    {
        public string FullName { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// IsChecked defaults to false when a sender omits it.
        /// </summary>
        public bool IsChecked { get; set; }
        public string SName { get; set; }
    }
}
