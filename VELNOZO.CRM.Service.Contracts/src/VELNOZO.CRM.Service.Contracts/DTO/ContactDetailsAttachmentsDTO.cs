/*
 * Describes one attachment entirely in strings, including its ids and its created and modified
 * dates, so any parsing of those falls to the caller.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ContactDetailsAttachmentsDTO
    {
        public string attachment_id { get; set; }
        public string contactdetails_id { get; set; }
        public string content_type { get; set; }
        public string date_created { get; set; }
        public string date_modified { get; set; }
        public string description { get; set; }
        public string user_id { get; set; }
        public string user_id_mod { get; set; }
    }
}
