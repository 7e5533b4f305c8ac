using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// ListID, ListName and UserID; the other Preset types repeat these three.
    /// </summary>
    public class PresetListsDTO
    {
        public int ListID { get; set; }
        public string ListName { get; set; }
        public int UserID { get; set; }
    }
}
