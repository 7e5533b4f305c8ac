using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Category fields sit beside the fields of PresetListsDTO.
    /// </summary>
    public class PresetDataDTO
    {
        public int CategID { get; set; }
        public string CategName { get; set; }
        public int ListID { get; set; }
        public string ListName { get; set; }
        public int UserID { get; set; }
    }
}
