/*
 * A user row for listings with names, phone numbers, email, division and MDI text. Active is a
 * string, and LastLog and LastLogDateMobile are nullable, so they are null when no value was set.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class UsersDTO
    {
        public string Active { get; set; }
        public string CellPhone { get; set; }
        public string Div { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public int ID { get; set; }
        public DateTime? LastLog { get; set; }
        public DateTime? LastLogDateMobile { get; set; }
        public string MDI { get; set; }
        public string Phone { get; set; }
        public string ShortName { get; set; }
    }
}
