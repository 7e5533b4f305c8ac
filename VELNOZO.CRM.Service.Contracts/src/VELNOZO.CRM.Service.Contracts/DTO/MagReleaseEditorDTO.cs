/*
 * Has the same shape as MagDateEditorDTO plus a bool Activated. Each row therefore carries Active
 * as a string and Activated as a bool, and nothing here keeps them in step.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MagReleaseEditorDTO
    {
        public bool Activated { get; set; }
        public string Active { get; set; }
        public DateTime? CPWeek { get; set; }
        public string DisplayCode { get; set; }
        public DateTime? DueDate { get; set; }
        public int ID { get; set; }
        public bool IsChecked { get; set; }
    }
}
