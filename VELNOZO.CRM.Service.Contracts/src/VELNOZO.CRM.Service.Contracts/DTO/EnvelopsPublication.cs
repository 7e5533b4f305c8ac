/*
 * Holds one publication row: an integer CompanyId and Id, Name and Shortname text, and an Active
 * flag kept as a string rather than a bool.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsPublication
    {
        public string Active { get; set; }
        public int CompanyId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Shortname { get; set; }
    }
}
