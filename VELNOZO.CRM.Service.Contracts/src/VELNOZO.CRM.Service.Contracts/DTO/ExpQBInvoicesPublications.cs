/*
 * Pairs an integer PublID with Name and Company text.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExpQBInvoicesPublications
    {
        public string Company { get; set; }
        public string Name { get; set; }
        public int PublID { get; set; }
    }
}
