using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Company fields sit beside ListID, ListName and UserID, the fields of PresetListsDTO.
    /// </summary>
    public class PresetCompaniesDTO
    {
        public string CompanyAddr { get; set; }
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public int ListID { get; set; }
        public string ListName { get; set; }
        public int UserID { get; set; }
    }
}
