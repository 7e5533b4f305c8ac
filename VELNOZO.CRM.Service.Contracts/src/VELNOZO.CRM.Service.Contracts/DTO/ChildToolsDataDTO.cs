/*
 * A child row with its own and its parent's ID, each in two forms (ID and ParentID, InternalID and
 * InternalParentID), plus three strings.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ChildToolsDataDTO
    {
        public string Active { get; set; }
        public int ID { get; set; }
        public int InternalID { get; set; }
        public int InternalParentID { get; set; }
        public string Name { get; set; }
        public int ParentID { get; set; }
        public string Status { get; set; }
    }
}
