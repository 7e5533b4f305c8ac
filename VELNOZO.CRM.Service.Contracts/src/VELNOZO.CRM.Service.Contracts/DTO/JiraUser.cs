/*
 * Holds a user's DisplayName, Email and LoginName as three strings.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class JiraUser
    {
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string LoginName { get; set; }
    }
}
