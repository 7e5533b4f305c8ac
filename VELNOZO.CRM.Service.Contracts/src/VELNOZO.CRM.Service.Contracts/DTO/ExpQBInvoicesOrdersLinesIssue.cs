/*
 * Holds one list entry: a ListID string, a Name and a Description.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExpQBInvoicesOrdersLinesIssue
    {
        public string Description { get; set; }
        public string ListID { get; set; }
        public string Name { get; set; }
    }
}
