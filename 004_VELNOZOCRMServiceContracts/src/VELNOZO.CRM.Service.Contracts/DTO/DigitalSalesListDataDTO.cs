using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DigitalSalesListDataDTO
    {
        public bool IsChecked { get; set; }
        public int OrdNum { get; set; }
        public string REP { get; set; }
    }
}
