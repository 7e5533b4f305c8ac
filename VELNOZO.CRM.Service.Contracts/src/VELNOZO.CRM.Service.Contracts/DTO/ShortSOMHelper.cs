/*
 * Carries a date id paired with a type string, with no logic of its own.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ShortSOMHelper
    {
        public int DateID { get; set; }
        public string type { get; set; }
    }
}
