using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QuoutesStages
    {
        public int ID { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Stored per stage; nothing here bounds its range.
        /// </summary>
        public int Probability { get; set; }
        public string Stage { get; set; }
    }
}
