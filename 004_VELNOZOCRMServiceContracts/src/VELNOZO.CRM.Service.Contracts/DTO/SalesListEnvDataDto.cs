using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SalesListEnvDataDto
    {
        public string ClStatus { get; set; }
        public string Client { get; set; }
        public int? DockNum { get; set; }
        public string Mailing { get; set; }
        public int OrderNum { get; set; }
        public bool IsChecked { get; set; }
    }
}
