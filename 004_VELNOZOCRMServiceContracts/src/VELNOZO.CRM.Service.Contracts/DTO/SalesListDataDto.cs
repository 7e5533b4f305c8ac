using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SalesListDataDto
    {
        public bool IsChecked { get; set; }
        public string Rep { get; set; }
    }
}
