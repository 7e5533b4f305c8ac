/*
 * Holds a UserName and Password pair as plain string properties.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class JiraDTOLogin
    {
        public string Password { get; set; }
        public string UserName { get; set; }
    }
}
