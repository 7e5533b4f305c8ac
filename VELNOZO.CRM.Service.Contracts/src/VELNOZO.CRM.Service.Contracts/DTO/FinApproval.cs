/*
 * Holds an approval flag and its nullable date. DateAppr stays null unless it is set, and Appr
 * starts as false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class FinApproval
    {
        public bool Appr { get; set; }
        public DateTime? DateAppr { get; set; }
    }
}
