using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class RSProductionMetaDTO
    {
        public int AssignedID { get; set; }
        public string AssignedName { get; set; }
        public bool BinValue { get; set; }
        public DateTime? DateModified { get; set; }
        public int ID { get; set; }
        public int? ID0 { get; set; }
        public bool IsChanged { get; set; }
        /// <summary>
        /// Null until assigned; SelectedAssigned is set on its own, and nothing ensures it is one
        /// of this list's items.
        /// </summary>
        public List<AssignedDataDTO> ListAssigned { get; set; }
        public string Name { get; set; }
        public string SName { get; set; }
        public AssignedDataDTO SelectedAssigned { get; set; }
        public string ShortName { get; set; }
        public string StrValue { get; set; }
        public string UserName { get; set; }
    }
}
