/*
 * Pairs an integer ID with an integer Year; both default to 0.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExpQBInvoicesMailingsYear
    {
        public int ID { get; set; }
        public int Year { get; set; }
    }
}
