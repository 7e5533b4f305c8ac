/*
 * Carries one announcement row: its author by user_id and user_name, subject, message text,
 * creation time, importance and a deletion flag. String fields such as importance_str and mdi_str
 * sit beside the numeric importance and mdi_id codes they describe.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Announcements
    /// </summary>
    public class AnnouncementsDTO
    {
        public int     ID {get; set;}
        public int     user_id {get; set;}
        public string  message {get; set;}
        public string  message1 { get; set; }       
        public string  subject {get; set;}     
        /// <summary>
        /// DateTime is a value type here, so an unset date_created holds DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime date_created {get; set;}
        public int     mdi_id {get; set;}
        public string  user_name { get; set; }
        public int     importance { get; set; }
        public string  importance_str { get; set; }
        public string  mdi_str { get; set; }
        public string  dispmes { get; set; }
        /// <summary>
        /// del_flag is an int and not a bool, so it defaults to zero when unset.
        /// </summary>
        public int del_flag { get; set; }
    }
}
