using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RepsDTO
    {
        public string FName { get; set; }
        public string FullName { get; set; }
        public int ID { get; set; }
        public bool IsChecked { get; set; }
        public string LName { get; set; }
        public string SName { get; set; }
        /// <summary>
        /// Non-nullable, so a rep without a value here reads 0.
        /// </summary>
        public int SuperID { get; set; }
        public string user_div { get; set; }
    }
}
