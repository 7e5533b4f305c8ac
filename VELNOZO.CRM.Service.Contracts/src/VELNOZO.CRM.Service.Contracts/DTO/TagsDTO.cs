/*
 * One tag with its id, name and activation flag, plus its group's id and name;
 * WEBContactDetails2.TagsList holds these.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class TagsDTO
    {
        public bool Activated { get; set; }
        public int GroupID { get; set; }
        public string GroupName { get; set; }
        public string Name { get; set; }
        public int TagID { get; set; }
    }
}
