using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// PswDate is nullable, so a missing date stays null.
    /// </summary>
    public class PasswodData
    {
        public string Password { get; set; }
        public DateTime? PswDate { get; set; }
        public string UserName { get; set; }
    }
}
