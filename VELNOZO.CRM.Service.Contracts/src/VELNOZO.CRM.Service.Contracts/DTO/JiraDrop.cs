/*
 * Holds an integer ID and its Name; both are unset by default.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class JiraDrop
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
