/*
 * Defines two records for reassigning companies between reps and coords. ReassignItem describes
 * one company row that can be reassigned, with its current rep by name and ID, coord, status,
 * contact details and lead-source details. ReassignHistory records one completed change as before
 * and after values for rep and coord, plus who made it.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Переназначение
    /// </summary>
    public class ReassignItem
    {
        /// <summary>
        /// SID identifies the row; the rep appears both by name in Rep and by number in RepId.
        /// </summary>
        public int SID         { get; set; }
        public string Rep      { get; set; }
        public int RepId { get; set; }
        public string Coord    { get; set; }
        public string Company  { get; set; }
        public string StatusName { get; set; }
        public string Contact { get; set; }
        public string Addr { get; set; }
        public string Post { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string SHLeadSourceName { get; set; }
        public string SHLeadSourceDetailsName { get; set; }
        public string AT { get; set; }
        public string last_activity { get; set; }
        }

    /// <summary>
    /// Переназначение
    /// </summary>
    public class ReassignHistory
    {
        /// <summary>
        /// ReassignDate is non-nullable, so it holds DateTime.MinValue when it is not set.
        /// </summary>
        public DateTime ReassignDate { get; set; }
        public string Company { get; set; }
        public string RepBefore { get; set; }     
        public string RepAfter { get; set; }     
        public string CoordBefore { get; set; }   
        public string CoordAfter { get; set; }  
        public string ReassignedBy { get; set; }  
     }
}
