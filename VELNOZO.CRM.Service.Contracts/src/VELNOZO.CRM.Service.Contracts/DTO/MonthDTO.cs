/*
 * Holds a month as the number NMonth and the name MName, plus an IsChecked flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MonthDTO
    {
        public bool IsChecked { get; set; }
        public string MName { get; set; }
        public int NMonth { get; set; }
    }
}
